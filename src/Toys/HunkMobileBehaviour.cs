using UnityEngine;

/// <summary>
/// The toy car: a tap drives it along its track (its animation).
/// </summary>
public class HunkMobileBehaviour : TappableToyBehaviour
{
	public GameObject m_HunkMobileObject;

	protected override void PlayAnimation()
	{
		base.PlayAnimation();
		m_HunkMobileObject.GetComponent<Animation>().Play();
	}
}
