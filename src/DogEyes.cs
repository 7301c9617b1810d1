/*
 * Moves a dog's two pupils toward a point in the world. Each eye is offset from its rest position
 * toward the point by up to its radius, and the offset shrinks as the point gets closer.
 */
using UnityEngine;

public class DogEyes : MonoBehaviour {
    /// <summary>
    /// At this distance or beyond, the eyes move their full radius.
    /// </summary>
    private const float MAX_EYE_DISTANCE = 25.0f;

    public float m_LeftEyeRadius = 5.0f;
    public float m_RightEyeRadius = 5.0f;

    private GameObject m_LeftEye = null;
    private GameObject m_RightEye = null;
    private Vector3 m_LeftEyeCenter = Vector3.zero;
    private Vector3 m_RightEyeCenter = Vector3.zero;

    public GameObject LeftEye {
        set {
            m_LeftEye = value;
            if(m_LeftEye != null) {
                // The rest position is captured at assignment, so the eye must be in its rest pose
                // when it is set.
                m_LeftEyeCenter = m_LeftEye.transform.localPosition;
            }
        }
    }

    public GameObject RightEye {
        set {
            m_RightEye = value;
            if(m_RightEye != null) {
                m_RightEyeCenter = m_RightEye.transform.localPosition;
            }
        }
    }

    public void SetEyesLookAtPosition(Vector3 lookAtPosition) {
        if(m_LeftEye != null && m_RightEye != null) {
            Vector3 worldLeftEyeCenter = m_LeftEye.transform.parent.TransformPoint(m_LeftEyeCenter);
            // The centre is moved to the point's depth, so that direction and distance are
            // measured in the same plane.
            worldLeftEyeCenter.z = lookAtPosition.z;
            Vector3 leftEyeOffset = GetEyeOffset(lookAtPosition, worldLeftEyeCenter, m_LeftEyeRadius);

            Vector3 worldRightEyeCenter = m_RightEye.transform.parent.TransformPoint(m_RightEyeCenter);
            worldRightEyeCenter.z = lookAtPosition.z;
            Vector3 rightEyeOffset = GetEyeOffset(lookAtPosition, worldRightEyeCenter, m_RightEyeRadius);

            // The ratio uses the nearer eye; a point 10 units away gives 0.4, so an eye with
            // radius 5 moves 2.
            float ratio = Mathf.Clamp01(Mathf.Min(Vector3.Distance(lookAtPosition, worldLeftEyeCenter), Vector3.Distance(lookAtPosition, worldRightEyeCenter)) / MAX_EYE_DISTANCE);

            m_LeftEye.transform.localPosition = m_LeftEyeCenter + leftEyeOffset * ratio;
            m_RightEye.transform.localPosition = m_RightEyeCenter + rightEyeOffset * ratio;
        }
    }

    private Vector3 GetEyeOffset(Vector3 lookAtPosition, Vector3 worldCenter, float radius) {
        // When the point coincides with the centre, normalized returns a zero vector and the eye
        // stays at rest.
        return (lookAtPosition - worldCenter).normalized * radius;
    }
}
