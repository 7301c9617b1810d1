using TelraTia.PackDefinitionModule;
using UnityEngine;

/// <summary>
/// Knows which tray items are locked, and marks them with a padlock.
/// </summary>
public class ScrollItemAssetManager : MonoBehaviour
{
	private const string PADLOCK_SPRITE_PATH = "UI/Tray/padlock";

	/// <summary>
	/// The tray's manager, or null while no tray exists.
	/// </summary>
	public static ScrollItemAssetManager Instance { get; private set; }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public bool IsUnlocked(string itemId)
	{
		return LockableItem.IsItemUnlocked(itemId);
	}

	/// <summary>
	/// Puts a padlock on the item if it is locked.
	/// </summary>
	public void ShowLock(ItemContainer item)
	{
		if (!IsUnlocked(item.m_ItemId))
		{
			SpriteRenderer padlock = new GameObject("Padlock").AddComponent<SpriteRenderer>();
			padlock.sprite = Resources.Load<Sprite>(PADLOCK_SPRITE_PATH);
			padlock.transform.SetParent(item.transform, false);
		}
	}
}
