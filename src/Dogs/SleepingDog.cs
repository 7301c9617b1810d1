using UnityEngine;

/// <summary>
/// A locked puppy asleep on the menu: its sleeping animation with the ZZZ over it, both looping.
/// </summary>
public class SleepingDog : Subject
{
	private Animation m_Assets;
	private Animation m_ZZZ;

	/// <summary>
	/// The dog's sleeping animation, which it takes under itself and plays.
	/// </summary>
	public Animation Assets
	{
		set
		{
			m_Assets = value;
			Attach(m_Assets);
		}
	}

	public Animation ZZZ
	{
		set
		{
			m_ZZZ = value;
			Attach(m_ZZZ);
		}
	}

	private void Attach(Animation animation)
	{
		animation.transform.parent = transform;
		animation.Play();
	}
}
