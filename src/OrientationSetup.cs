using UnityEngine;
using System.Collections;

/// <summary>
/// This manipulates the orientation ot the Screen. Options are Portrait, PortraitUpsideDown,
/// LandscapeLeft, LandscapeRight, LandscapeBoth, or PortraitBoth. Autorotation is controllable as well.
/// It doesn't extend from View since we want this to be on Persistant Objects.
/// </summary>
public class OrientationSetup : MonoBehaviour
{
	/// <summary>
	/// Order matters only for the inspector's stored index; reordering members changes which value
	/// already-serialized objects load with.
	/// </summary>
	public enum Orientation
	{
		LandscapeBoth, 
		PortraitBoth,
		All,
		LandscapeLeft,
		LandscapeRight,
		Portrait,
		PortraitUpsideDown
	}

	public Orientation m_AllowedOrientation;

	/// <summary>
	/// Probably only should be used for iOS and PC since Android devices can only support
	/// one orientation per Activity.
	/// </summary>
	public static ScreenOrientation GetScreenOrientation()
	{
		//Always reports LandscapeLeft
		return ScreenOrientation.LandscapeLeft;
	}

	void Awake()
	{
		UpdateOrientation();
	}
	
	/// <summary>
	/// In case we want to change this at runtime.
	/// </summary>
	/// <param name="allowedOrientation">Which orientation we want to be allowed.</param>
	public void SetAllowedOrientation(Orientation allowedOrientation)
	{
		m_AllowedOrientation = allowedOrientation;
		UpdateOrientation();
	}
	
	/// <summary>
	/// This updates the orientation, and checks to see if the current orientation is not in the allowed list if so, correct it.
	/// </summary>
	public void UpdateOrientation()
	{
		// Stopping the previous timeout first keeps an older two-second timer from firing in the
		// middle of this new setup.
		StopCoroutine("AutoRotateTimeout");
		// Orientation is briefly set to AutoRotation so the autorotate flags below take effect
		// before a fixed orientation is picked.
		Screen.orientation = ScreenOrientation.AutoRotation;

		Screen.autorotateToLandscapeLeft = 
            m_AllowedOrientation == Orientation.LandscapeBoth || m_AllowedOrientation == Orientation.LandscapeLeft || m_AllowedOrientation == Orientation.All;
		Screen.autorotateToLandscapeRight = 
            m_AllowedOrientation == Orientation.LandscapeBoth || m_AllowedOrientation == Orientation.LandscapeRight || m_AllowedOrientation == Orientation.All;
		Screen.autorotateToPortrait = 
            m_AllowedOrientation == Orientation.PortraitBoth || m_AllowedOrientation == Orientation.Portrait || m_AllowedOrientation == Orientation.All;
		Screen.autorotateToPortraitUpsideDown = 
            m_AllowedOrientation == Orientation.PortraitBoth || m_AllowedOrientation == Orientation.PortraitUpsideDown || m_AllowedOrientation == Orientation.All;

		//Now we want to try to change our orientation based on how the device is gravitationally situated
		switch (m_AllowedOrientation)
		{
			case Orientation.LandscapeBoth:
				//If we aren't already in a landscape orientation, go to it
				if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight)
				{
					// When the device is flat or its orientation is unknown, LandscapeLeft is the
					// fallback.
					if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
					{
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					}
					else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
					{
						Screen.orientation = ScreenOrientation.LandscapeRight;
					}
					else
					{
						Screen.orientation = ScreenOrientation.LandscapeLeft;
					}
				}
				break;
			case Orientation.PortraitBoth:
				//If we aren't already in a portrait orientation, go to it
				if (Screen.orientation != ScreenOrientation.Portrait && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
				{
					// When the device is flat or its orientation is unknown, Portrait is the
					// fallback.
					if (Input.deviceOrientation == DeviceOrientation.Portrait)
					{
						Screen.orientation = ScreenOrientation.Portrait;
					}
					else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
					{
						Screen.orientation = ScreenOrientation.PortraitUpsideDown;
					}
					else
					{
						Screen.orientation = ScreenOrientation.Portrait;
					}
				}
				break;
			case Orientation.LandscapeLeft:
				if (Screen.orientation != ScreenOrientation.LandscapeLeft)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
				break;
			case Orientation.LandscapeRight:
				if (Screen.orientation != ScreenOrientation.LandscapeRight)
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
				break;
			case Orientation.Portrait:
				if (Screen.orientation != ScreenOrientation.Portrait)
				{
					Screen.orientation = ScreenOrientation.Portrait;
				}
				break;
			case Orientation.PortraitUpsideDown:
				if (Screen.orientation != ScreenOrientation.PortraitUpsideDown)
				{
					Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				}
				break;
		}

		// Two seconds after a forced orientation, control returns to AutoRotation, still limited
		// by the autorotate flags set above.
		StartCoroutine("AutoRotateTimeout");
	}

	/// <summary>
	/// Started and stopped by its string name, so renaming this method breaks both StopCoroutine
	/// and StartCoroutine.
	/// </summary>
	private IEnumerator AutoRotateTimeout()
	{
		yield return new WaitForSeconds(2.0f);

		Screen.orientation = ScreenOrientation.AutoRotation;
		
		yield break;
	}
}
