/*
 * UIButton subclass that only adds a public ScrollData field.
 */
using UnityEngine;
using UnityEngine.UI;

public class StickerTab : UIButton
{
    public ScrollData m_ScrollData;
}
