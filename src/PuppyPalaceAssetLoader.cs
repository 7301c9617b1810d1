using UnityEngine;

/// <summary>
/// Makes the dogs' and toys' objects from their prefabs in Resources: "Prefabs/Dog/Dog" (the
/// dog's anchors and colliders), "Prefabs/Dog/SpriteControllers/&lt;DOG&gt;" (its parts and
/// animations, one size for big and small dogs), "Prefabs/Dog/SleepingDog",
/// "Prefabs/Dog/SleepingDogs/&lt;DOG&gt;", "Prefabs/Dog/SleepingDogs/ZZZ" and
/// "Prefabs/GameScene/ToysActivity/Toys/&lt;TOY&gt;".
/// </summary>
public static class PuppyPalaceAssetLoader
{
	public static Dog LoadDog(PuppyPalaceEnums.eDog dogType)
	{
		return Load<Dog>("Prefabs/Dog/Dog");
	}

	public static DogSpriteController LoadDogSpriteController(PuppyPalaceEnums.eDog dogType, bool isBig)
	{
		return Load<DogSpriteController>("Prefabs/Dog/SpriteControllers/" + dogType);
	}

	public static SleepingDog LoadSleepingDog()
	{
		return Load<SleepingDog>("Prefabs/Dog/SleepingDog");
	}

	public static Animation LoadSleepingDogAssets(PuppyPalaceEnums.eDog dogType)
	{
		return Load<Animation>("Prefabs/Dog/SleepingDogs/" + dogType);
	}

	public static Animation LoadSleepingDogZZZAssets()
	{
		return Load<Animation>("Prefabs/Dog/SleepingDogs/ZZZ");
	}

	public static Transform LoadToy(PuppyPalaceEnums.eToys toyType)
	{
		return Load<Transform>("Prefabs/GameScene/ToysActivity/Toys/" + toyType);
	}

	private static T Load<T>(string path) where T : Component
	{
		return ((GameObject)Object.Instantiate(Resources.Load(path))).GetComponent<T>();
	}
}
