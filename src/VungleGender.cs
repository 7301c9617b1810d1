/*
 * default(VungleGender) is Male, because zero maps to Male rather than None.
 */
using UnityEngine;

public enum VungleGender
{
	None = -1,
	Male = 0,
	Female = 1
}
