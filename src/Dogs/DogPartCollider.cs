using UnityEngine;

/// <summary>
/// Marks a collider of a big dog as one of its parts, for the activities that ask which part a
/// touch hit.
/// </summary>
public class DogPartCollider : MonoBehaviour
{
	public PuppyPalaceEnums.eDogParts m_DogPart;
}
