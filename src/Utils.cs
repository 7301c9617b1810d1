using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class Utils
{
    
    private const string DEBUG_TAG = "NativeUtilities";
	public static string GetVersionLabelString ()
	{
		return GetNativeApplicationVersion () + " " + GetVersionCode ();
	}
	
	public static string GetNativeApplicationName ()
	{

		return null;
	}

	public static string GetNativeApplicationVersion ()
	{
		return "1.0";
	}
    
	/// <summary>
	/// Returns the version code number
	/// </summary>
	/// <returns>
	/// Version code number
	/// </returns>
	public static string GetVersionCode ()
	{

		return null;
	}

	public static string GetNativeApplicationShortVersion ()
	{
		return null;
	}

	public static string GetDeviceName ()
	{

		return null;
	}

	public static eCameraAvailability GetDeviceCameraAvailability ()
	{

		return eCameraAvailability.NONE;
	}

	public static bool IsPrimaryCameraAvailable ()
	{

		return true;
	}

	public static int GetAndroidAPILevel ()
	{

		return 8;
	}

	public static string GetNativeSystemVersion ()
	{

		return null;
	}

	public static void ShowSpinner (bool show, bool useOverlay = false, string callbackObjectName = null)
	{
		SingletonComponent<TouchManager>.Instance.IsHandlingTouches = !show;
		NativeDevice.ShowSpinner (show);
	}

	private const string NATIVE_POPUP_BUTTON_NAME_SEPARATOR = "__-__";
	public static void ShowNativePopup (string title, string message, string cancelButtonTitle, string[] otherButtonTitles = null, GameObject nativePopupDelegate = null, bool setCancelable = true)
	{
		bool hasError = false;

		// Parse all otherButtonTitles and create a single string joined by a separator string
		string otherButtonsParam = string.Empty;

		if (string.IsNullOrEmpty (cancelButtonTitle)) {
			Debug.LogError ("Utils: A Native Popup must have a cancel button.");
			hasError = true;
		} else if (string.IsNullOrEmpty (title) && string.IsNullOrEmpty (message)) {
			Debug.LogError ("Utils: A Native Popup must have a title or a message.");
			hasError = true;
		} else {

			if (title == null) {
				title = string.Empty;
			}
			
			if (message == null) {
				message = string.Empty;
			}
			
			if (otherButtonTitles != null) {
				for (int i = 0; i < otherButtonTitles.Length; i++) {
					if (!string.IsNullOrEmpty(otherButtonTitles [i])) {				
						if (i > 0) {
							otherButtonsParam += NATIVE_POPUP_BUTTON_NAME_SEPARATOR;
						}
						otherButtonsParam += otherButtonTitles[i];
					}
				}
			}
		}
		
		if (!hasError) {
			string delegateGameObjectID = string.Empty;

			if (nativePopupDelegate != null) {
				INativePopupListener listener = nativePopupDelegate.GetComponent (typeof(INativePopupListener)) as INativePopupListener;
				if (listener != null) {
					delegateGameObjectID = nativePopupDelegate.name;
				}
			}
		}
	}

	public static void ShowCustomPopup(eCustomPopupAlignment alignment = eCustomPopupAlignment.BOTTOM_LEFT, string message = "Message", GameObject nativePopupDelegate = null)
	{

	}

	/// <summary>
	/// Opens a web page in the appropriate WebView.
	/// </summary>
	/// <param name="url">
	/// URL.
	/// </param>
	public static void OpenUrl (string url)
	{
		if (!string.IsNullOrEmpty (url)) {
			Application.OpenURL (url);
		}
	}

	public static bool IsAppInstalled (string urlScheme)
	{
		bool installed = false;

		return installed;
	}

	/// <summary>
	/// Registers the safari view controller handler object name.
	/// </summary>
	/// <param name="objectName">Object name.</param>
	public static void RegisterSafariRestrictedHandlerObject (string objectName)
	{
		NativeWebView.RegisterRestrictedHandler (objectName);
	}

	/// <summary>
	/// Returns whether or not the device volume is/has been muted.
	/// </summary>
	public static bool IsDeviceVolumeOff ()
	{
		return GetDeviceVolume () == 0;
	}

	/// <summary>
	/// Determine whether this device has a microphone disconnected or not
	/// </summary>
	public static bool DeviceHasMicrophone ()
	{
		return true;
	}

	/// <summary>
	/// Gets the device volume, to the nearest tenth of a percent
	/// </summary>
	public static float GetDeviceVolume ()
	{
		return 1;
	}

	/// <summary>
	/// Opens the app store, under the app with the given appId. 
	/// 
	/// appId is upgraded and direct links are current in the following formats
	/// iOS = "https://itunes.apple.com/app/appId"
	/// </summary>
	public static void OpenStore (string appId, string url)
	{
		if (!string.IsNullOrEmpty (appId) && !string.IsNullOrEmpty (url)) {

		}
	}

	/// <summary>
	/// Move file from jar/apk to local disk.
	/// </summary>
	/// <param name="fileName">File name.</param>
	/// <param name="filePath">File path.</param>
	/// <param name="destinationAbsolutePath">Absolute Destination path.</param>
	public static string MoveFileFromApkToDisk (string fileName, string filePath, string destinationAbsolutePath)
	{
		
		return null;
	}

	/// <summary>
	/// Move file from obb to local disk.
	/// </summary>
	/// <param name="fileName">File name.</param>
	/// <param name="filePath">File path.</param>
	/// <param name="destinationAbsolutePath">Absolute Destination path.</param>
	public static string MoveFileFromObbToDisk (string fileName, string filePath, string destinationAbsolutePath)
	{
		
		return null;
	}

	/// <summary>
	/// Hides the System UIs.
	/// Hide the Action Bar and Status Bar on Android
	/// Auto Hides the Status Bar on iOS
	/// </summary>
	public static void HideSystemUI ()
	{

	}

	/// <summary>
	/// Disables the idle timer.(Prevents the device from going to sleep.)
	/// </summary>
	/// <param name="disable">If set to <c>true</c> disable Stops idle (The device will not go to sleep). Sets back to default if <c>false</c>.</param>
	public static void DisableIdleTimer (bool disable = true)
	{

	}

	/// <summary>
	/// Returns the amount of room on the device, in megabytes
	/// </summary>
	/// <returns></returns>
	public static int GetDeviceFreeSpace ()
	{
		return Convert.ToInt32 (GetPreciseDeviceFreeSpace ());
	}

	/// <summary>
	/// Returns the amount of room on the device, in megabytes
	/// </summary>
	/// <returns></returns>
	public static double GetPreciseDeviceFreeSpace ()
	{

		return 1024;
	}

	/// <summary>
	/// Converts bytes to megabytes
	/// </summary>
	/// <returns>The megabytes.</returns>
	public static double ConvertBytesToMegabytes (long bytes)
	{
		return bytes / 1024f / 1024f;
	}
	
	/// <summary>
	/// Gets the google advertising ID.
	/// </summary>
	/// <param name="gameObjectName">Game object name.</param>
	/// <param name="callbackMethodName">Callback method name.</param>
	public static void GetGoogleAdvertisingID (string gameObjectName, string callbackMethodName)
	{

	}

	/// <summary>
	/// Creates a local file.
	/// </summary>
	/// <returns>true local file saved, or fail if file failed save</returns>
	public static bool CreateLocalFile (string filePath, string fileName, string text)
	{

		return true;
	}

	/// <summary>
	/// Returns the external storage directory
	/// </summary>
	public static string GetExternalStorageDirectory ()
	{
		
		return null;
	}

	/// <summary>
	/// Retrieves a local file.
	/// </summary>
	/// <returns>The local file, returns null if failed to find file</returns>
	public static string RetrieveLocalFile (string filePath, string fileName)
	{
		
		return null;
	}

	/// <summary>
	/// Gets the the default country code for this phone.
	/// </summary>
	public static string GetUserCountry ()
	{
		
		return null;
	}

	/// <summary>
	/// Triggers the Android back button, back
	/// </summary>
	public static void TriggerAndroidBackButton ()
	{
	}

	/// <summary>
	/// Determines whether YouTube App is installed on the device
	/// </summary>
	/// <returns><c>true</c> if is YouTube app installed on the device; otherwise, <c>false</c>.</returns>
	public static bool IsYouTubeAppOnDevice ()
	{

		return false;
	}

	/// <summary>
	/// Opens the device settings
	/// </summary>
	public static void OpenSettings ()
	{

	}

	/// <summary>
	/// Returns the Uptime of the device, in milliseconds
	/// </summary>
	public static long GetDeviceUptime ()
	{

		return NativeDevice.GetUptimeMilliseconds ();
	}
    
	/// <summary>
	/// Returns the Application''s persistenet data directory
	/// </summary>
	public static string PersistentDataPath ()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// Sends a log to the native console.
	/// </summary>
	/// <param name="tag">Tag.</param>
	/// <param name="message">Message.</param>
	public static void SendLogsToConsole(string tag, string message)
	{

	}

	/// <summary>
	/// Opens the review UI inside the game
	/// </summary>
	public static void RequestReview ()
	{
		Debug.Log ("RequestReview is only supported on iOS");
	}

	/// <summary>
	/// Sets the iOS application icon badge number.
	/// </summary>
	/// <param name="badgeNumber">Badge number.</param>
	public static void SetApplicationIconBadgeNumber (int badgeNumber)
	{
		Debug.Log ("SetApplicationBadgeNumber is only supported on iOS");
	}

	/// <summary>
	/// Requests the Search Add AttributionDetails.
	/// </summary>
	public static void RequestSearchAdAttributionDetails ()
	{
		Debug.Log ("RequestSearchAdAttributionDetails only Available on iOS");
	}

	public static float GetSafeAreaInsetLeft ()
	{

		return 0;
	}
	
	public static float GetSafeAreaInsetRight ()
	{

		return 0;
	}
	
	public static float GetSafeAreaInsetTop ()
	{

		return 0;
	}
	
	public static float GetSafeAreaInsetBottom ()
	{

		return 0;
	}

	public static float GetSafeAreaInsetX ()
	{
		return Mathf.Max (GetSafeAreaInsetLeft (), GetSafeAreaInsetRight ());
	}

	public static float GetSafeAreaInsetY ()
	{
		return Mathf.Max (GetSafeAreaInsetTop (), GetSafeAreaInsetBottom ());
	}
	
	private const float IPHONEX_ASPECT_RATIO = 2.1f; // 812/375

	private const float IPHONEX_LANDCAPE_INSET_LEFT = 44f;
	private const float IPHONEX_LANDCAPE_INSET_RIGHT = 44f;
	private const float IPHONEX_LANDCAPE_INSET_BOTTOM = 21f;
	private const float IPHONEX_LANDCAPE_INSET_TOP = 0f;

	public static Vector2 SafeAreaSize ()
	{
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		
		float safeAreaInsetLeft = GetSafeAreaInsetLeft();
		float safeAreaInsetRight = GetSafeAreaInsetRight();
		float safeAreaInsetTop = GetSafeAreaInsetTop();
		float safeAreaInsetBottom = GetSafeAreaInsetBottom();
		
		return new Vector2 (screenWidth - safeAreaInsetLeft - safeAreaInsetRight,
		                    screenHeight - safeAreaInsetTop - safeAreaInsetBottom);
	}

    
	public static bool FileExistsInStreamingAssets (string filename, bool addPrefix = true)
	{
		
		string fullPath = addPrefix ? Path.Combine(Application.streamingAssetsPath, filename) : filename;

        
        return true;
	}

	public static List<string> GetAndroidAssets (string path = "")
	{

		return null;
	}
}
