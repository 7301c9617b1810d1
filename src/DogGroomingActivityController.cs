/*
 * Holds a dirt controller and two anchor transforms, clears them on destroy, and passes Reset on
 * to the dirt controller.
 */
using UnityEngine;

public class DogGroomingActivityController : MonoBehaviour
{
	public DogGroomingActivityDirtController m_DogGroomingActivityDirt;
	public Transform m_ShampooAnchor;
	public Transform m_ShowerAnchor;

	void OnDestroy()
	{
		m_DogGroomingActivityDirt = null;
		m_ShampooAnchor = null;
		m_ShowerAnchor = null;
	}

	public void Reset()
	{
		// Skips the call when no dirt controller is assigned or OnDestroy has already cleared it.
		if (m_DogGroomingActivityDirt != null)
		{
			m_DogGroomingActivityDirt.Reset ();
		}
	}
}
