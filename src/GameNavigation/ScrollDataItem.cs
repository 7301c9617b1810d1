using UnityEngine;

/// <summary>
/// One item of a tray's data: what the tray shows for it (its sticker, with any buttons).
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
	public GameObject m_ToBeDisplayed;
}
