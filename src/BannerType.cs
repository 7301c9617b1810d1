/*
 * Banner placement choice; NONE is zero, so it is the default.
 */
using UnityEngine;

public enum BannerType 
{
    NONE,ShowBannerBottom,ShowBannerTop
}
