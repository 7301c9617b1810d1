using UnityEngine;

/// <summary>
/// Where a piece of clothing sits on a dog; its children are the clothing's art, shown while the
/// dog wears it and the activity shows clothing.
/// </summary>
public class DressUpClothingAnchor : MonoBehaviour
{
	public PuppyPalaceEnums.eClothing m_Clothing;

	private bool m_IsWorn;

	private void Awake()
	{
		Show(false);
	}

	/// <summary>
	/// The dog puts the clothing on.
	/// </summary>
	public void SetupClothing(DogSpriteController spriteController, bool isBig)
	{
		m_IsWorn = true;
		Show(true);
	}

	public void ClearClothing(DogSpriteController spriteController)
	{
		m_IsWorn = false;
		Show(false);
	}

	public void DisplayClothing(DogSpriteController spriteController, bool display)
	{
		Show(m_IsWorn && display);
	}

	/// <summary>
	/// Shows the worn clothing again, or this clothing whether worn or not when forced.
	/// </summary>
	public void UpdateDogParts(DogSpriteController spriteController, bool forceDisplay)
	{
		Show(m_IsWorn || forceDisplay);
	}

	private void Show(bool isShown)
	{
		foreach (Transform art in transform)
		{
			art.gameObject.SetActive(isShown);
		}
	}
}
