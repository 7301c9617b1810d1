using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Permissions guide.cs
/// Shows the Purple OOZE blocker over the screen.
/// </summary>
public class PermissionsGuide : View
{
	public GameObject m_Arrow;
	public BoxCollider m_TopText;
	public BoxCollider m_LeftText;
	public BoxCollider m_RightText;
	public BoxCollider m_BottomText;

	protected override void Awake ()
	{
		base.Awake();

		Bounds popWindow = Permissions.NativePopupBounds;
		Bounds button    = Permissions.NativeOkButtonBounds;
		// Screen corners in GUI-camera world space, used to size the four blockers around the
		// popup.
		Vector3 minViewPort = CameraManager.Instance.GUICamera.ViewportToWorldPoint(Vector3.zero);
		Vector3 maxViewPort = CameraManager.Instance.GUICamera.ViewportToWorldPoint(Vector3.one);

		// Set up the Top Touch Blocker
		// -This one is the size of the screen, but starts at until to the native popup max.y so not to touch it.
		m_TopText.transform.position = new Vector3(0, (maxViewPort.y + popWindow.max.y)/2f, m_TopText.transform.position.z);
		m_TopText.size = new Vector3( maxViewPort.x - minViewPort.x, Mathf.Abs(maxViewPort.y-popWindow.max.y), 1);

		// Set up the Left Touch Blocker
		// -This one is only as big as the screen viewport to the left of the native popup.x MINUS the height of native popup.
		m_LeftText.transform.position = new Vector3( (minViewPort.x+popWindow.min.x)/2f, 0, m_LeftText.transform.position.z);
		// Side blockers are as tall as the popup, so with the top and bottom strips they cover the
		// whole screen except the popup.
		m_LeftText.size = new Vector3( Mathf.Abs(popWindow.min.x-minViewPort.x), popWindow.size.y, 1);

		// Set up the Right Touch Blocker
		// -This one is only as big as the screen viewport and to the right of the native popup.x MINUS the height of native popup.
		m_RightText.transform.position = new Vector3( (maxViewPort.x+popWindow.max.x)/2f, 0, m_RightText.transform.position.z);
		m_RightText.size = new Vector3(Mathf.Abs(maxViewPort.x-popWindow.max.x), popWindow.size.y, 1);
		
		// Set up the Bottom Touch Blocker
		// -This one is the size of the screen, but starts at until to the native popup max.y so not to touch it.
		m_BottomText.transform.position = new Vector3(0, (minViewPort.y + popWindow.min.y)/2f, m_BottomText.transform.position.z);
		m_BottomText.size = new Vector3( maxViewPort.x - minViewPort.x, Mathf.Abs(popWindow.min.y-minViewPort.y), 1);

		if(null != m_Arrow) {
			// The arrow sits 20 units left of and 40 below the OK button's bottom-left corner and
			// points at the button's center.
			m_Arrow.transform.position = new Vector3( button.min.x - 20, button.min.y-40, m_Arrow.transform.position.z);
			m_Arrow.transform.up = button.center - m_Arrow.transform.position;
		}

		// In case this isn't used.
		if (FlowManager.IsInstanceNull) {
			OnViewLoaded (new Dictionary<string, object> ());
		}
	}

	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);

		// Never ask twice :)
		bool needCamera = (Permissions.GetDeviceStatus (Permissions.eMediaType.CAMERA) == Permissions.eStatusType.UNKNOWN);
		bool needMic    = false;	// NOT required MONO version only in PaintView

		if(needCamera) {
			if(needMic) {
				// The callback is looked up by name on this GameObject, so renaming the handler
				// methods or the object breaks the native reply.
				Permissions.RequestPermission(Permissions.eMediaType.CAMERA, this.gameObject.name, "RequestMicPermission");
			} else {
				Permissions.RequestPermission(Permissions.eMediaType.CAMERA, this.gameObject.name, "OnPermissionsComplete");
			}
		} else if (needMic) {	
			RequestMicPermission();	

		} else {
			// ALL permissions granted 
			OnPermissionsComplete();	
		}
	}

	protected virtual void RequestMicPermission() {
		Permissions.RequestPermission (Permissions.eMediaType.MIC, this.gameObject.name, "OnPermissionsComplete");
	}

	/// <summary>
	/// Runs either directly or as a native callback by name; the status string the callback passes
	/// is not read.
	/// </summary>
	protected virtual void OnPermissionsComplete() {
		FlowManager.Instance.TriggerAction ("CLOSE", null, null, LoadSceneMode.Additive);
	}
}
