/// <summary>
/// Popup alignment choice; BOTTOM_LEFT is zero, so it is the default.
/// </summary>
public enum eCustomPopupAlignment
{
	BOTTOM_LEFT,
	BOTTOM_CENTER,
	BOTTOM_RIGHT
}
