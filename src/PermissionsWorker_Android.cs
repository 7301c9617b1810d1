using UnityEngine;

/// <summary>
/// Permissions worker_ android.cs
/// This is the class that takes care of checking and presenting the native warning and alert
/// messages for the various permission types.
/// </summary>
public class PermissionsWorker_Android
{
	/// <summary>
	/// AVAuthorizationStatus as per Native constants. This is specific to Camera authorizations.
	/// </summary>
	private enum eAVAuthorizationStatus
	{
		PRE_ANDROIDM = -1,
		AVAuthorizationStatusNotDetermined = 0,
		AVAuthorizationStatusRestricted = 1,
		AVAuthorizationStatusDenied = 2,
		AVAuthorizationStatusAuthorized = 3
	};

	/// <summary>
	/// Gets the device status on whether this device may handle the type of media specified
	/// </summary>
	/// <returns>The device status.</returns>
	/// <param name="mediaType">Media type.</param>
	public static Permissions.eStatusType GetDeviceStatus(Permissions.eMediaType mediaType)
	{
		// Always reports UNKNOWN, so PermissionsGuide always asks for the camera.
		return Permissions.eStatusType.UNKNOWN;
	}

	/// <summary>
	/// Requests the permission for the specified media type.
	/// </summary>
	/// <param name="mediaType">Media type.</param>
	/// <param name="gameObjectName">The name of the GameObject that should receive the return
	/// messages</param>
	/// <param name="callbackFunctionName">name of the function you want to be called as a result
	/// of the native request</param>
	public static void RequestPermission(Permissions.eMediaType mediaType, string gameObjectName, string callbackFunctionName)
	{
		PermissionDialog.Request(mediaType.ToString(), gameObjectName, callbackFunctionName);
	}

	/// <summary>
	/// Checks if all the required permissions are granted.
	/// </summary>
	/// <returns></returns>
	public static bool AreRequiredPermissionsGranted () {
		
		// Always true.
		bool areRequiredPermissionsGranted = true;
		
		return areRequiredPermissionsGranted;
	}

	/// <summary>
	/// Opens the Privacy settings on native.
	/// </summary>
	public static void GoToPrivacySettings()
	{
	}
}
