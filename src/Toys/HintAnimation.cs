using UnityEngine;

/// <summary>
/// A hint over a toy that shows how to play with it (a line to swipe along, a circle to turn, a
/// pulse to tap): its animation plays.
/// </summary>
public class HintAnimation : MonoBehaviour
{
	public void StartAnimation()
	{
		GetComponent<Animation>().Play();
	}
}
