/*
 * Builds dog objects from loaded assets: an awake dog bound to its data and sprite controller and
 * sized for small or big display, and a sleeping dog with its ZZZ animation.
 */
using UnityEngine;
using TelraTia.Extensions;

public static class DogBuilder {

    public static Dog BuildDog(PuppyPalaceEnums.eDog dogType, bool isBig, bool hasWishBubble = true) {

        // Load all required assets to render a dog.
        DogData dogData = DogManager.Instance.GetDogData(dogType);
        DogSpriteController dogSpriteController = PuppyPalaceAssetLoader.LoadDogSpriteController(dogType, isBig);
        Dog dog = PuppyPalaceAssetLoader.LoadDog(dogType);
        dog.BuildDog(dogData, dogSpriteController, isBig, hasWishBubble);

        // A small dog is scaled from a base of half size adjusted per dog type, and its wish
        // bubble anchor is then held at half world scale.
        if(isBig == false) {
            dog.transform.localScale = GenericFunctions.GetDogAdjustedScale(dogType, Vector3.one * 0.5f);
            if(dog.m_WishBubbleAnchor != null) {
                dog.m_WishBubbleAnchor.SetLossyScale(Vector3.one * 0.5f);
                // This must run after SetLossyScale because it uses the local scale that call
                // leaves; the position is multiplied by the midpoint of 1 and that scale, so a
                // local x of 2 gives 1.5.
                dog.m_WishBubbleAnchor.localPosition *= Mathf.Lerp(1.0f, dog.m_WishBubbleAnchor.localScale.x, 0.5f);
            }
        }
        else {
            dog.AddDogOffset();
        }
        return dog;
    }

    public static SleepingDog BuildSleepingDog(PuppyPalaceEnums.eDog dogType) {

        // Load all required assets.
        Animation animation = PuppyPalaceAssetLoader.LoadSleepingDogAssets(dogType);
        Animation zzz = PuppyPalaceAssetLoader.LoadSleepingDogZZZAssets();
        SleepingDog sleepingDog = PuppyPalaceAssetLoader.LoadSleepingDog();

        // Setup variables.
        sleepingDog.Assets = animation;
        sleepingDog.transform.localScale = GenericFunctions.GetDogAdjustedScale(dogType, Vector3.one * 0.5f);
        // The local scale is reset first so the lossy-scale call starts from a known value before
        // the ZZZ is set to a quarter of world scale.
        zzz.transform.localScale = Vector3.one;
        zzz.transform.SetLossyScale(Vector3.one * 0.25f);
        sleepingDog.ZZZ = zzz;

        return sleepingDog;
    }
}
