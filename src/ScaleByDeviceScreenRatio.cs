using UnityEngine;


/// Scale by screen ratio data.
/// Example:
/// m_Name = "iPhone 4"
/// m_ScreenRatio = (1280 / 720) - 960 / 640 = 1.7778, 1.5
/// m_ScaleRatio = 0.5
/// Place in front of the item/tag that needs to scale.  The list is checked in order to find a match.
/// Elements: m_Name Optional
[System.Serializable]
public class ScaleByDeviceScreenRatioData
{
    [Tooltip("The name for this screen size (optional).")]
    public string m_Name;
    [Tooltip("The screen ratio.")]
    public float m_ScreenRatio;
    [Tooltip("The local scale will be multiplied by this scale.")]
    public float m_ScaleRatio;
}

public class ScaleByDeviceScreenRatio : MonoBehaviour
{
    [SerializeField] protected ScaleByDeviceScreenRatioData[] m_ScreenRatioData;                // Scaling data

    protected virtual void Awake()
    {
        float screenRatio = HardwareManager.Instance.ScreenRatio;

        if (m_ScreenRatioData != null && m_ScreenRatioData.Length > 0)
        {
            float scaleRatio = 1.0f;	// Default to no scaling

            // The first entry whose ratio the screen ratio strictly exceeds wins, so entries must
            // be listed in descending ratio. With 1.7 then 1.5, a 1.6 screen takes the second
            // entry; no match leaves the scale at 1.
            for (int i = 0; i < m_ScreenRatioData.Length; i++)
            {
                if (screenRatio > m_ScreenRatioData[i].m_ScreenRatio)
                {
                    scaleRatio = m_ScreenRatioData[i].m_ScaleRatio;
                    break;
                }
            }

            // Only x and y are scaled; z is kept.
            float currentZValue = transform.localScale.z;
            Vector3 newScale = (transform.localScale * scaleRatio);
            newScale.z = currentZValue;
            transform.localScale = newScale;
        }
    }
}
