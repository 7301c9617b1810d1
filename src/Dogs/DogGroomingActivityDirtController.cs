using UnityEngine;

/// <summary>
/// The dirt on a dog's head and body that grooming washes off.
/// </summary>
public class DogGroomingActivityDirtController : MonoBehaviour
{
	public GameObject m_DirtOnHead;
	public GameObject m_DirtOnBody;

	/// <summary>
	/// Clears the dirt: the dog starts each activity clean.
	/// </summary>
	public void Reset()
	{
		m_DirtOnHead.SetActive(false);
		m_DirtOnBody.SetActive(false);
	}
}
