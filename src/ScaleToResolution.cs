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

	[SerializeField]
	private Vector2 m_DefaultSize = new Vector2(1024f, 768f);

	private float m_ScaleRatio = 1f;

	/// <summary>
	/// Scale ratio is the larger aspect ratio divided by the smaller, so it is never below 1. For a
	/// 1024x768 design on 1280x720, a = 0.8 and b ≈ 1.067, giving a ratio of about 1.333.
	/// </summary>
	private void Awake()
	{
		float a = m_DefaultSize.x / (float)Screen.width;
		float b = m_DefaultSize.y / (float)Screen.height;
		if (b > a)
		{
			m_ScaleRatio = b / a;
		}
		else
		{
			m_ScaleRatio = a / b;
		}
		if (m_CameraToUse == null)
		{
			m_CameraToUse = CameraManager.Instance.GUICamera;
		}
		float num = Screen.width;
		float num2 = Screen.height;
		// Zero is AnchorPos.NONE, which leaves the position unchanged.
		if (m_Anchor != 0)
		{
			float num3 = 1f;
			if (m_CameraToUse != null && m_CameraToUse.orthographic)
			{
				num3 = m_CameraToUse.orthographicSize;
			}
			Vector3 zero = Vector3.zero;
			switch (m_Anchor)
			{
			case AnchorPos.LEFT:
				// The offset is (ratio - 1) times the orthographic size, or times 1 for other
				// cameras. A ratio of 1.333 with size 5 shifts the element by about 1.67 units.
				zero.x = (num * m_ScaleRatio - num) / num * num3;
				break;
			case AnchorPos.RIGHT:
				zero.x = 0f - (num * m_ScaleRatio - num) / num * num3;
				break;
			case AnchorPos.BOTTOM:
				zero.y = (num2 * m_ScaleRatio - num2) / num2 * num3;
				break;
			case AnchorPos.TOP:
				zero.y = 0f - (num2 * m_ScaleRatio - num2) / num2 * num3;
				break;
			}
			base.transform.localPosition += zero;
		}
		switch (m_ScaleType)
		{
		case ScaleType.ALL:
			base.transform.localScale = new Vector3(base.transform.localScale.x * m_ScaleRatio, base.transform.localScale.y * m_ScaleRatio, base.transform.localScale.z);
			break;
		case ScaleType.WIDTH_ONLY:
			base.transform.localScale = new Vector3(base.transform.localScale.x * m_ScaleRatio, base.transform.localScale.y, base.transform.localScale.z);
			break;
		case ScaleType.HEIGHT_ONLY:
			base.transform.localScale = new Vector3(base.transform.localScale.x, base.transform.localScale.y * m_ScaleRatio, base.transform.localScale.z);
			break;
		}
	}
}
