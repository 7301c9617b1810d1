/*
 * Adjusts one GameObject once, in Awake, for a screen whose aspect differs from a design size. It
 * derives a ratio from the two aspects, can shift the local position toward a chosen edge by an
 * amount tied to the camera's orthographic size, and then multiplies the local scale on the chosen
 * axes by that ratio.
 */
using UnityEngine;
public class ScaleToResolution : MonoBehaviour
{
	public enum AnchorPos
	{
		NONE,
		LEFT,
		RIGHT,
		BOTTOM,
		TOP
	}

	public enum ScaleType
	{
		ALL,
		WIDTH_ONLY,
		HEIGHT_ONLY
	}

	[SerializeField]
	private AnchorPos m_Anchor;

	[SerializeField]
	private ScaleType m_ScaleType;

	[SerializeField]
	private Camera m_CameraToUse;

	/// <summary>
	/// Design resolution in pixels. Only its aspect matters, because multiplying both components by
	/// the same factor cancels out in the ratio.
	/// </summary>
	[SerializeField]
	private Vector2 m_DefaultSize = new Vector2(1024f, 768f);

	private float m_ScaleRatio = 1f;

	/// <summary>
	/// Scale ratio is the larger aspect ratio divided by the smaller, so it is never below 1. For a
	/// 1024x768 design on 1280x720, widthRatio = 0.8 and heightRatio ≈ 1.067, giving a ratio of about 1.333.
	/// </summary>
	private void Awake()
	{
		float widthRatio = m_DefaultSize.x / Screen.width;
		float heightRatio = m_DefaultSize.y / Screen.height;
		if (heightRatio > widthRatio)
		{
			m_ScaleRatio = heightRatio / widthRatio;
		}
		else
		{
			m_ScaleRatio = widthRatio / heightRatio;
		}
		if (m_CameraToUse == null)
		{
			// When no camera is assigned in the inspector, the GUI camera held by CameraManager is
			// used instead.
			m_CameraToUse = CameraManager.Instance.GUICamera;
		}
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		// AnchorPos.NONE leaves the position unchanged.
		if (m_Anchor != AnchorPos.NONE)
		{
			// A missing or perspective camera uses a size of 1, so the offset is then just the
			// ratio minus one.
			float cameraSize = 1f;
			if (m_CameraToUse != null && m_CameraToUse.orthographic)
			{
				cameraSize = m_CameraToUse.orthographicSize;
			}
			Vector3 offset = Vector3.zero;
			switch (m_Anchor)
			{
			case AnchorPos.LEFT:
				// This reduces to (ratio - 1) * cameraSize. With a ratio of about 1.333 and an
				// orthographicSize of 5, x grows by about 1.667.
				offset.x = (screenWidth * m_ScaleRatio - screenWidth) / screenWidth * cameraSize;
				break;
			case AnchorPos.RIGHT:
				offset.x = -(screenWidth * m_ScaleRatio - screenWidth) / screenWidth * cameraSize;
				break;
			case AnchorPos.BOTTOM:
				offset.y = (screenHeight * m_ScaleRatio - screenHeight) / screenHeight * cameraSize;
				break;
			case AnchorPos.TOP:
				offset.y = -(screenHeight * m_ScaleRatio - screenHeight) / screenHeight * cameraSize;
				break;
			}
			transform.localPosition += offset;
		}
		// The existing x and y scale are multiplied rather than replaced, and z is never changed.
		switch (m_ScaleType)
		{
		case ScaleType.ALL:
			transform.localScale = new Vector3(transform.localScale.x * m_ScaleRatio, transform.localScale.y * m_ScaleRatio, transform.localScale.z);
			break;
		case ScaleType.WIDTH_ONLY:
			transform.localScale = new Vector3(transform.localScale.x * m_ScaleRatio, transform.localScale.y, transform.localScale.z);
			break;
		case ScaleType.HEIGHT_ONLY:
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y * m_ScaleRatio, transform.localScale.z);
			break;
		}
	}
}
