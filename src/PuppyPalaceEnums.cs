/// <summary>
/// The game's enums. Item names (toys, foods, clothing, photo backgrounds and props, dogs) are also
/// the keys of the packs, the tray items and the wishes, so renaming one renames all of those.
/// </summary>
public static class PuppyPalaceEnums
{
	/// <summary>
	/// The puppies, in the order of the menu's buttons.
	/// </summary>
	public enum eDog
	{
		PUPCAKE,
		SCOUTY,
		CINNAPUP,
		PITTERPATCH,
		HENNA,
		MARMALADE,
		CHIFFON,
		TOM_TOM,
		PANDY,
		TWINKLE
	}

	public enum eDogGender
	{
		MALE,
		FEMALE
	}

	/// <summary>
	/// ACTIVITY_NONE is never a wish: the happiness manager only wishes for activities with items.
	/// </summary>
	public enum eActivity
	{
		ACTIVITY_NONE = -1,
		GROOMING,
		PHOTOS,
		TOYS,
		FOOD,
		DRESS_UP
	}

	/// <summary>
	/// The part of a dog's data that changed, as DogData tells its observers.
	/// </summary>
	public enum eDogSection
	{
		CLOTHING_HEAD,
		CLOTHING_EYES,
		ACTIVITY,
		HAPPINESS,
		NEW_WISH,
		WISH_FAILED,
		WISH_GRANTED
	}

	public enum eDogParts
	{
		HEAD,
		HAIR,
		BODY,
		TAIL,
		LEFT_EAR,
		RIGHT_EAR
	}

	public enum eClothing
	{
		NONE,
		SUNGLASSES,
		BOW,
		PARTY_HAT,
		CROWN
	}

	public enum eToys
	{
		TOY_BALL,
		TOY_STICK,
		TOY_GUITAR,
		TOY_RADIO,
		JACK_IN_THE_BOX,
		SQUISHY_TOY,
		TOY_BEACH_BALL,
		FRISBEE_TOY,
		BUTTERFLY_TOY,
		HUNK_MOBILE
	}

	public enum eFoods
	{
		NONE,
		BISCUIT,
		BONE,
		CARROT,
		CUPCAKE
	}

	public enum ePhotoBackgroundsProps
	{
		NONE,
		PARK,
		BEACH,
		STAR_STICKER,
		HEART_STICKER
	}
}
