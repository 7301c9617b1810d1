using UnityEngine;

/// <summary>
/// The crumbs that fly from a biting dog's mouth, in the colour of what it bites.
/// </summary>
public class Crumbs : MonoBehaviour
{
	public void Explode(Color color)
	{
		foreach (SpriteRenderer crumb in GetComponentsInChildren<SpriteRenderer>(true))
		{
			crumb.color = color;
		}
		GetComponent<Animation>().Play();
	}
}
