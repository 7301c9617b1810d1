/*
 * Callbacks for native popup buttons, each getting the button index as a string.
 */
using UnityEngine;

public interface INativePopupListener
{
	void OnNativePopupCancel(string buttonIndex);
	void OnNativePopupOtherButton(string buttonIndex);
}
