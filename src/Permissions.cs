using UnityEngine;

/// <summary>
/// Permissions.cs
/// Handler for dealing with permissions on a native handler.
/// </summary>
public class Permissions : MonoBehaviour
{
	#region const
	/// <summary>
	/// These strings are the values a native callback passes to the named callback method.
	/// </summary>
	public const string PERMISSION_CALLBACK_GRANTED		= "GRANTED";
	public const string PERMISSION_CALLBACK_DENIED		= "DENIED";
	public const string PERMISSION_CALLBACK_UNRESTRICTED = "UNRESTRICTED";

	/// <summary>
	/// The save key is the enum member name plus this suffix, for example
	/// "CAMERA_BUDGE_PERMISSION_STATUS", so renaming an enum member orphans its saved status.
	/// </summary>
	private const string BUDGE_STATUS_SAVE_KEY_SUFFIX	= "_BUDGE_PERMISSION_STATUS";
	#endregion

	/// <summary>
	/// Types of media that require permissions to use (We can ad more as we require them)
	/// </summary>
	public enum eMediaType
	{
		CAMERA,
		MIC,
		CONTACTS,
		LOCATION,
		PHONE,
		SENSORS,
		SMS,
		STORAGE,
		PHOTO
	}

	/// <summary>
	/// The different statuses existing
	/// -1 = unrestricted
	///  0 = unknown - haven't been enabled yet.
	///  1 = granted	- user has granted permission
	///  2 = denied		- user deneied the permission
	/// </summary>
	public enum eStatusType
	{
		/// <summary>
		/// UNKNOWN is 0 so it is the default load value when nothing has been saved.
		/// </summary>
		UNRESTRICTED = -1,
		UNKNOWN = 0,
		GRANTED = 1,
		DENIED = 2
	}

	/// <summary>
	/// Fixed values in GUI-camera world units, used by PermissionsGuide to place touch blockers
	/// around the native popup.
	/// </summary>
	private static Bounds IPAD_WINDOW_BOUNDS  = new Bounds(new Vector3(0.55f, 0.2f, 0), new Vector3(269.99f, 126.3f, 1));
	private static Bounds IPAD_BUTTON_BOUNDS = new Bounds(new Vector3(68.2f, -40.4f, 0), new Vector3(135.4f, 44.6f, 1));
	

	/// <summary>
	/// Approx the pop up window bounds so we know where NOT to touch. This should match what the
	/// device provided bounds are.
	/// </summary>
	public static Bounds NativePopupBounds {
		get {
			return IPAD_WINDOW_BOUNDS;
		}
	}

	/// <summary>
	/// Approx the native ok button bounds. This should match what the
	/// device provided bounds are.
	/// </summary>
	public static Bounds NativeOkButtonBounds {
		get {
			return IPAD_BUTTON_BOUNDS;
		}
	}

	/// <summary>
	/// Returns if the mediaType is supported on this device.
	/// </summary>
	/// <returns>The device status.</returns>
	/// <param name="mediaType">Media type.</param>
	public static eStatusType GetDeviceStatus(eMediaType mediaType)
	{
		// Always forwards to the Android worker, whatever the platform.
		return PermissionsWorker_Android.GetDeviceStatus(mediaType);
	}

	/// <summary>
	/// Requests the permission. (android only)
	/// </summary>
	/// <param name="mediaType">Media type.</param>
	/// <param name="callbackGameObjectName">The name of the GameObject that should receive the status
	/// callback message</param>
	/// <param name="callbackFunctionName">The name of the function that will be called on the
	/// 'callbackGameObjectName' GameObject once the request has been handled. This method
	/// must take a single string argument that will be one of 'GRANTED', 'DENIED', or 'UNRESTRICTED'.</param>
	public static void RequestPermission(eMediaType mediaType, string callbackGameObjectName, string callbackFunctionName)
	{
		PermissionsWorker_Android.RequestPermission(mediaType, callbackGameObjectName, callbackFunctionName);
	}

	/// <summary>
	/// Returns the status of the mediaType
	/// </summary>
	/// <returns>The device status.</returns>
	/// <param name="mediaType">Media type.</param>
	public static eStatusType GetBudgeStatus(eMediaType mediaType)
	{
		string key = mediaType.ToString() + BUDGE_STATUS_SAVE_KEY_SUFFIX;
		// Returns UNKNOWN when nothing has been saved under the key.
		return (eStatusType)SaveManager.Instance.Load(key, (int)eStatusType.UNKNOWN);
	}

	/// <summary>
	/// Sets the saved status type, so we can record if user has been denied or allowed
	/// </summary>
	/// <param name="mediaType">Media type.</param>
	/// <param name="statusType">Status type.</param>
	public static void SetBudgeStatus(eMediaType mediaType, eStatusType statusType)
	{
		string key = mediaType.ToString() + BUDGE_STATUS_SAVE_KEY_SUFFIX;
		SaveManager.Instance.Save(key, (int)statusType);
	}

	/// <summary>
	/// Goes to privacy settings on Android.
	/// </summary>
	public static void GoToPrivacySettings()
	{
		PermissionsWorker_Android.GoToPrivacySettings();
	}

	public static bool AreRequiredPermissionsGranted() {
		return PermissionsWorker_Android.AreRequiredPermissionsGranted();
	}
}
