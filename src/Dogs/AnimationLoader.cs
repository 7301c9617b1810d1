using UnityEngine;

/// <summary>
/// Adds shared animation clips from Resources to an object's legacy Animation.
/// </summary>
public static class AnimationLoader
{
	/// <summary>
	/// Adds the clip at the resource path, named after its file ("Animations/Dogs/DogRunAway" gives
	/// "DogRunAway"), making the Animation if the object has none.
	/// </summary>
	public static void AddAnimation(GameObject target, string resourcePath)
	{
		Animation animation = target.GetComponent<Animation>();
		if (animation == null)
		{
			animation = target.AddComponent<Animation>();
		}
		animation.AddClip(Resources.Load<AnimationClip>(resourcePath), resourcePath.Substring(resourcePath.LastIndexOf('/') + 1));
	}
}
