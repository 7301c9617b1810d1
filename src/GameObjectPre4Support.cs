using UnityEngine;

/// <summary>
/// What Unity before version 4 called an object's "active": whether it is active in the scene.
/// </summary>
public static class GameObjectPre4Support
{
	public static bool GetActivePre4(GameObject gameObject)
	{
		return gameObject.activeInHierarchy;
	}
}
