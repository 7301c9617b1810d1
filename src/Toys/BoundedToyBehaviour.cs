using UnityEngine;

/// <summary>
/// A toy kept in play by walls: left, right and the ground. The walls are off until the toy has
/// come onto the screen; once on, a toy found beyond them is out of bounds.
/// </summary>
public class BoundedToyBehaviour : ToyBehaviour
{
	public GameObject m_LeftBoundaryObject;
	public GameObject m_RightBoundaryObject;
	public GameObject m_GroundObject;

	private float m_Left;
	private float m_Right;
	private float m_Bottom;

	/// <summary>
	/// Takes the inner edges of the walls where they are now.
	/// </summary>
	public void InitBoundaries()
	{
		m_Left = m_LeftBoundaryObject.GetComponent<Collider>().bounds.max.x;
		m_Right = m_RightBoundaryObject.GetComponent<Collider>().bounds.min.x;
		m_Bottom = m_GroundObject.GetComponent<Collider>().bounds.min.y;
	}

	public void EnableBoundaries()
	{
		m_LeftBoundaryObject.SetActive(true);
		m_RightBoundaryObject.SetActive(true);
		m_GroundObject.SetActive(true);
		InitBoundaries();
	}

	public bool IsOutsideBoundaries()
	{
		Vector3 position = transform.position;
		return position.x < m_Left || position.x > m_Right || position.y < m_Bottom;
	}
}
