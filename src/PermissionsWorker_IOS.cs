using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Permissions worker_ iO.
/// The iOS specific permissions handling, calls native functions
/// </summary>
public class PermissionsWorker_IOS 
{
	#region Native Bridge

	// Camera Auth statuses
	private enum eAVAuthorizationStatus 
	{
		/// <summary>
		/// The numbers must match the ints the native camera and mic status calls return.
		/// </summary>
		PRE_IOS7 = -1,
		AVAuthorizationStatusNotDetermined 	= 0,
		AVAuthorizationStatusRestricted 	= 1,
		AVAuthorizationStatusDenied 		= 2,
		AVAuthorizationStatusAuthorized 	= 3
	}
	/// <summary>
	/// "__Internal" binds to native code linked into the iOS build, so these calls work only on iOS
	/// devices.
	/// </summary>
	[DllImport ("__Internal")] private static extern int _CGetCameraPermissionStatus();
	[DllImport ("__Internal")] private static extern int _CGetMicPermissionStatus();

	// Photo Auth statuses
	private enum ePHAuthorizationStatus 
	{
		PHAuthorizationStatusNotDetermined  = 0,
		PHAuthorizationStatusRestricted 	= 1,
		PHAuthorizationStatusDenied			= 2,
		PHAuthorizationStatusAuthorized		= 3
	}
	[DllImport ("__Internal")] private static extern int _CGetPhotoPermissionStatus();

	[DllImport ("__Internal")] private static extern void _CRequestCameraPermission(string gameObjectName, string callbackFunctionName);
	[DllImport ("__Internal")] private static extern void _CRequestMicPermission(string gameObjectName, string callbackFunctionName);
	[DllImport ("__Internal")] private static extern int _CGoToPrivacySettings();
	[DllImport ("__Internal")] private static extern void _CRequestPhotoPermission(string gameObjectName, string callbackFunctionName);
	#endregion

	/// <summary>
	/// Gets the device status on whether this device may handle the type of media specified
	/// </summary>
	/// <returns>The device status.</returns>
	/// <param name="mediaType">Media type.</param>
	public static Permissions.eStatusType GetDeviceStatus(Permissions.eMediaType mediaType)
	{
		if(Permissions.eMediaType.CAMERA == mediaType) {
			return ConvertStatusEnum( (eAVAuthorizationStatus)_CGetCameraPermissionStatus() );
		} 
		else 
		if(Permissions.eMediaType.MIC == mediaType) {
			return ConvertStatusEnum( (eAVAuthorizationStatus)_CGetMicPermissionStatus() );
		}
		else 
		if(Permissions.eMediaType.PHOTO == mediaType) {
			// The Photo result is cast to its own enum, so the photo overload of ConvertStatusEnum
			// is used.
			return ConvertStatusEnum( (ePHAuthorizationStatus)_CGetPhotoPermissionStatus() );
		}

		// Media types other than camera, mic and photo always report UNKNOWN.
		return Permissions.eStatusType.UNKNOWN;
	}

	/// <summary>
	/// Requests the permission for the specified media type. Calls native prompt.
	/// </summary>
	/// <param name="mediaType">Media type or feature thats turned off.</param>
	/// <param name="gameObjectName">The name of the GameObject that should receive the return
	/// messages to Unity</param>
	/// <param name="callbackFunctionName">name of the function you want to be called as a result
	/// of the native request</param>
	public static void RequestPermission(Permissions.eMediaType mediaType, string gameObjectName, string callbackFunctionName)
	{
		// Types other than camera, mic and photo do nothing and never call back.
		if(Permissions.eMediaType.CAMERA == mediaType) {
			_CRequestCameraPermission(gameObjectName, callbackFunctionName);
		}
		else
		if(Permissions.eMediaType.MIC == mediaType) {
			_CRequestMicPermission(gameObjectName, callbackFunctionName);
		}
		else
		if(Permissions.eMediaType.PHOTO == mediaType) {
			_CRequestPhotoPermission(gameObjectName, callbackFunctionName);
		}
	}

	/// <summary>
	/// Goes to privacy settings using a native feature.
	/// </summary>
	public static void GoToPrivacySettings()
	{
		_CGoToPrivacySettings();
	}

	/// <summary>
	/// Checks if all the required permissions are granted.
	/// </summary>
	/// <returns></returns>
	public static bool AreRequiredPermissionsGranted () {

		// Everything here is Graceful.
		bool areRequiredPermissionsGranted = true;
		
		return areRequiredPermissionsGranted;
	}

	/// <summary>
	/// Converts the status of the native enum for the AVAuthorizationStatus
	/// </summary>
	/// <returns>The status enum.</returns>
	/// <param name="status">Status.</param>
	private static Permissions.eStatusType ConvertStatusEnum(eAVAuthorizationStatus status) {
		switch (status) {
		case eAVAuthorizationStatus.PRE_IOS7:
				return Permissions.eStatusType.UNRESTRICTED;
		case eAVAuthorizationStatus.AVAuthorizationStatusNotDetermined:
				return Permissions.eStatusType.UNKNOWN;
		// Restricted maps to UNKNOWN, not DENIED, so a caller that asks only on UNKNOWN will ask
		// again.
		case eAVAuthorizationStatus.AVAuthorizationStatusRestricted:
				return Permissions.eStatusType.UNKNOWN;
		case eAVAuthorizationStatus.AVAuthorizationStatusDenied:
				return Permissions.eStatusType.DENIED;
		case eAVAuthorizationStatus.AVAuthorizationStatusAuthorized:
				return Permissions.eStatusType.GRANTED;
		}

		// Default
		return Permissions.eStatusType.UNKNOWN;
	}

	/// <summary>
	/// Converts the status of the native enum for the PHAuthorizationStatus
	/// </summary>
	/// <returns>The status enum.</returns>
	/// <param name="status">Status.</param>
	private static Permissions.eStatusType ConvertStatusEnum(ePHAuthorizationStatus status) {
		// Restricted and unlisted values fall through to UNKNOWN.
		switch (status) {
		case ePHAuthorizationStatus.PHAuthorizationStatusNotDetermined:
			return Permissions.eStatusType.UNKNOWN;
		case ePHAuthorizationStatus.PHAuthorizationStatusDenied:
			return Permissions.eStatusType.DENIED;
		case ePHAuthorizationStatus.PHAuthorizationStatusAuthorized:
			return Permissions.eStatusType.GRANTED;
		}
		
		// Default
		return Permissions.eStatusType.UNKNOWN;
	}

}
