/*
 * Runs per-dog happiness from a Unity MonoBehaviour. Each unpaused frame, Update gives a new wish
 * to any dog whose happiness data allows one, using AssignNewDogWish and FindWishValue, and then
 * advances that data. Player actions enter through TryGrantDogWish. It either grants a matching
 * wish or records a plain action success, and it picks the voice lines for each outcome. When the
 * app pauses or quits, every dog gets an app-close penalty and all dog data is saved; it is
 * reloaded when the app resumes. A single countdown kept across frames plays an unhappy prompt for
 * the current dog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.PackDefinitionModule;

/// <summary>
/// Keeps no dog state of its own. All happiness state is reached through DogManager and each
/// DogData.HappinessData, so the only field here is the prompt countdown.
/// </summary>
public class HappinessManager : MonoBehaviour {
    // Default chance of wishing for a locked item while the dog is in the
    // Happy visual state.
    const float DEFAULT_VISUAL_STATE_HAPPY_FROM_PACK_VALUE = 0.66f;
    // Default chance of wishing for a locked item while the dog is in the
    // Energic visual state.
    const float DEFAULT_VISUAL_STATE_ENERGIC_FROM_PACK_VALUE = 0.33f;
    // Default chance of wishing for a locked item while the dog is in the
    // Neutral visual state.
    const float DEFAULT_VISUAL_STATE_NEUTRAL_KFROM_PACK_VALUE = 0.0f;
    // Default chance of wishing for a locked item while the dog is in the
    // Puppy Eyes visual state.
    const float DEFAULT_VISUAL_STATE_PUPPY_EYES_FROM_PACK_VALUE = 0.0f;

    // This is the happiness meter value that determines if the dog will be
    // alerted via VO that the player should make them happy again.
    const float UNHAPPY_HAPPINESS_VALUE = 0.5f;

    // This is the amount of time the player needs to wait before the VO chooses
    // to alert them that their pup is unhappy.
    const float VO_PROMPT_DELAY = 180;
    // These values determines what value is the min and the max for the Misc VO
    // when the player completes an action.
    const int MIN_MISC_VO = 3;
    /// <summary>
    /// Both misc bounds are inclusive. The int overload of Random.Range excludes its max, so the
    /// caller adds one to MAX_MISC_VO.
    /// </summary>
    const int MAX_MISC_VO = 8;

    /// <summary>
    /// Seconds left before the next unhappy check. It counts down only while a current dog exists
    /// and keeps its remaining value otherwise. PlayVOPrompt always resets it to VO_PROMPT_DELAY,
    /// so with the default of 180 a check happens about every 180 unpaused seconds with a dog
    /// present.
    /// </summary>
    float m_VOPromptTime = VO_PROMPT_DELAY;

    private void Update() {
        // While paused, wishes, happiness updates and the prompt countdown all stand still.
        if (PauseManager.Instance.IsPaused) {
            return;
        }
        foreach (DogData dog in DogManager.Instance.Dogs) {
            // Null dogs or dogs without happiness data are skipped here and in every other loop
            // over the dogs.
            if (dog == null || dog.HappinessData == null) {
                continue;
            }
            // A dog that may take a new wish gets it before its happiness data is updated in the
            // same frame.
            if (dog.HappinessData.CanSetWish) {
                AssignNewDogWish(dog);
            }
            dog.HappinessData.Update();
        }

        // The countdown only runs while it is positive. After PlayVOPrompt resets it, the
        // countdown runs again.
        if (PersistantObjetManager.Instance.CurrentDog != null && m_VOPromptTime > 0) {
            m_VOPromptTime -= Time.deltaTime;
            if (m_VOPromptTime <= 0) {
                PlayVOPrompt();
            }
        }
    }

    /// <summary>
    /// pauseStatus true means going to the background: each dog is penalized and then everything is
    /// saved. False means resuming, and all dog data is reloaded from the saved state.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus == true) {
            foreach (DogData dog in DogManager.Instance.Dogs) {
                if (dog == null || dog.HappinessData == null) {
                    continue;
                }
                dog.HappinessData.AddAppClosePenalty();
            }
            DogManager.Instance.SaveAllDogData();
        }
        else {
            DogManager.Instance.LoadAllDogData();
        }
    }

    /// <summary>
    /// Applies the same penalty-then-save sequence as pausing, so happiness reflects the app being
    /// closed.
    /// </summary>
    void OnApplicationQuit() {
        foreach (DogData dog in DogManager.Instance.Dogs) {
            if (dog == null || dog.HappinessData == null) {
                continue;
            }
            dog.HappinessData.AddAppClosePenalty();
        }

        DogManager.Instance.SaveAllDogData();
    }

    /// <summary>
    /// Sets the full pause flag for every dog. PauseDogHappiness silently ignores null dogs or dogs
    /// without happiness data.
    /// </summary>
    public void PauseAllDogHappiness(bool isPaused) {
        foreach (DogData dog in DogManager.Instance.Dogs) {
            PauseDogHappiness(dog, isPaused);
        }
    }

    public void PauseDogHappiness(DogData dog, bool isPaused) {
        if (dog != null && dog.HappinessData != null) {
            dog.HappinessData.IsHappinessFullyPaused = isPaused;
        }
    }

    /// <summary>
    /// Touches only the drain-penalty flag of the one dog found by type, leaving the other pause
    /// flags alone. An unknown dog type or missing data does nothing.
    /// </summary>
    public void PauseDogDrainPenalty(PuppyPalaceEnums.eDog dogType, bool isPaused) {
        DogData dogData = DogManager.Instance.GetDogData(dogType);
        if (dogData != null && dogData.HappinessData != null) {
            dogData.HappinessData.IsDrainPenaltyPaused = isPaused;
        }
    }

    /// <summary>
    /// Like PauseDogDrainPenalty, but toggles only the wish-penalty flag.
    /// </summary>
    public void PauseDogWishPenalty(PuppyPalaceEnums.eDog dogType, bool isPaused) {
        DogData dogData = DogManager.Instance.GetDogData(dogType);
        if (dogData != null && dogData.HappinessData != null) {
            dogData.HappinessData.IsWishPenaltyPaused = isPaused;
        }
    }

    // This is the function that should be called when a dog's wish is granted
    // by the player.
    public bool TryGrantDogWish(PuppyPalaceEnums.eDog dogType, PuppyPalaceEnums.eActivity wishActivity, object wishValue = null) {
        // Wraps the optional single value into a list so the list overload holds all the logic. A
        // null value gives an empty list, which can only match a wish that has no specific value.
        List<object> wishValues = new List<object>();
        if (wishValue != null) {
            wishValues.Add(wishValue);
        }
        return TryGrantDogWish(dogType, wishActivity, wishValues);
    }

    // This is the function that should be called when a dog's wish is granted
    // by the player.
    public bool TryGrantDogWish(PuppyPalaceEnums.eDog dogType, PuppyPalaceEnums.eActivity wishActivity, List<object> wishValues) {
        // Returns true only when the action matched the dog's current wish and the wish was
        // granted. A plain action success or an unknown dog returns false.
        bool wasWishGranted = false;
        DogData dogData = DogManager.Instance.GetDogData(dogType);
        if (dogData != null && dogData.HappinessData != null) {
            object wishResult = null;
            // For photos, the result handed to the happiness data is the PHOTOS activity itself.
            // Otherwise it is the first supplied value, or null when the list is empty.
            if (wishActivity == PuppyPalaceEnums.eActivity.PHOTOS) {
                wishResult = wishActivity;
            }
            else if (wishValues.Count > 0) {
                wishResult = wishValues[0];
            }
            // Matches when the wished activity equals the action and either the wish has no
            // specific value or any supplied value equals it. List.Contains uses Equals, so boxed
            // enum values compare by value. For example, a TOYS wish for one toy is matched by
            // TOYS with a list holding that toy; FOOD, or TOYS with other toys, falls to the else
            // branch.
            if (dogData.HappinessData.WishActivity != null && dogData.HappinessData.WishActivity == wishActivity && (dogData.HappinessData.WishValue == null || wishValues.Contains(dogData.HappinessData.WishValue))) {
                // The happiness meter is paused before the wish is granted.
                PersistantObjetManager.Instance.PauseHappinessMeter(true);
                // The prediction runs before GrantWish, so it sees the state before this grant;
                // true marks the action as a wish grant. The wish-complete voice line plays only
                // when this grant will not bring the dog to full happiness.
                if (dogData.HappinessData.WillActionTriggerReachFullHappiness(true, wishResult) == false) {
                    PlayVOWishGranted(wishActivity, wishValues);
                }
                dogData.HappinessData.GrantWish(wishResult);
                wasWishGranted = true;
            }
            else {
                // A non-matching action is predicted with false, meaning it is not a wish grant.
                // If even this plain success would fill happiness, the music is stopped before the
                // happiness is added.
                if (dogData.HappinessData.WillActionTriggerReachFullHappiness(false, wishResult) == true) {
                    AudioManager.Instance.StopMusic();
                }

                // The cooldown is checked before AddActionSuccessHappiness, so it reflects the
                // state before this action is recorded; the line is chosen after it, from this
                // action's increase and happiness.
                bool isCooldownOver = dogData.HappinessData.IsCooldownOver(wishResult);

                // Records the action's happiness gain. DidLastActionIncreaseHappiness, used by
                // PlayVOActionCompleted below, reads the outcome of this call.
                dogData.HappinessData.AddActionSuccessHappiness(wishResult);

                if (isCooldownOver == true) {
                    PlayVOActionCompleted();
                }
            }
        }
        return wasWishGranted;
    }

    /// <summary>
    /// Picks, at random, one of the dogs tied for the lowest happiness at or below
    /// maxHappinessValue, never the current dog, and returns null when none qualify. Example with
    /// max 0.5 and values 0.3, 0.2 and 0.2: the list is cleared at the first 0.2, the second 0.2 is
    /// appended, and one of those two is returned. The starting low of 1.0 means a dog at exactly
    /// 1.0 joins only through the equality branch, and one above 1.0 never does.
    /// </summary>
    public PuppyPalaceEnums.eDog? GetSadestDog(float maxHappinessValue) {
        List<PuppyPalaceEnums.eDog> lowestDogs = new List<PuppyPalaceEnums.eDog>();
        float lowestHappinessValue = 1.0f;
        foreach (DogData dogData in DogManager.Instance.Dogs) {
            if (dogData == null || dogData.HappinessData == null) {
                continue;
            }
            if (dogData.HappinessData.HappinessValue <= maxHappinessValue) {
                if (PersistantObjetManager.Instance.CurrentDog == null || dogData.DogType != PersistantObjetManager.Instance.CurrentDog.DogType) {
                    if (dogData.HappinessData.HappinessValue < lowestHappinessValue) {
                        lowestDogs.Clear();
                        lowestDogs.Add(dogData.DogType);
                        lowestHappinessValue = dogData.HappinessData.HappinessValue;
                    }
                    else if (dogData.HappinessData.HappinessValue == lowestHappinessValue) {
                        lowestDogs.Add(dogData.DogType);
                    }
                }
            }
        }

        // The int Range excludes its max, so the index is always inside the list. The cast lets
        // the conditional pair an enum with null.
        return lowestDogs.Count > 0 ? (PuppyPalaceEnums.eDog?) lowestDogs[UnityEngine.Random.Range(0, lowestDogs.Count)] : null;
    }

    // Assigns a new dog wish and a new wish value based off a preset of weights
    // on what wish the dog should want next.
    private void AssignNewDogWish(DogData dogData) {
        // Dogs at full happiness, 1.0 or more, get no new wish.
        if (dogData != null && dogData.HappinessData != null && dogData.HappinessData.HappinessValue < 1.0f) {
            PuppyPalaceEnums.eActivity wishActivity = PuppyPalaceEnums.eActivity.GROOMING;
            object wishValue = null;
            // Inserting each activity at a random index from 0 to Count gives a random
            // permutation, so the activities are tried in a random order on each call.
            List<PuppyPalaceEnums.eActivity> activities = new List<PuppyPalaceEnums.eActivity>();
            foreach (object activityObject in Enum.GetValues(typeof(PuppyPalaceEnums.eActivity))) {
                PuppyPalaceEnums.eActivity activity = (PuppyPalaceEnums.eActivity)activityObject;
                activities.Insert(UnityEngine.Random.Range(0, activities.Count + 1), activity);
            }

            // The first activity in that order that yields a non-null value becomes the wish.
            foreach (PuppyPalaceEnums.eActivity activity in activities) {
                wishActivity = activity;
                wishValue = FindWishValue(wishActivity, dogData.HappinessData.LastWishValues, dogData.HappinessData.LastCompletedActions, dogData);
                if (wishValue != null) {
                    break;
                }
            }

            // If every activity came back empty, for example because recent history removed all
            // candidates, the dog falls back to a grooming wish with GROOMING as its value.
            if (wishValue == null) {
                wishActivity = PuppyPalaceEnums.eActivity.GROOMING;
                wishValue = PuppyPalaceEnums.eActivity.GROOMING;
            }

            dogData.HappinessData.SetWish(wishActivity, wishValue);
        }
    }

    /// <summary>
    /// Fills separate locked and unlocked candidate lists for one activity and strips recent wishes
    /// and completed actions from both. It then returns a random locked value when the roll
    /// succeeds, otherwise a random unlocked one. The result is null when both lists are empty, and
    /// also for an activity that has no case below.
    /// </summary>
    private object FindWishValue(PuppyPalaceEnums.eActivity wishActivity, IList<object> lastWishValues, IList<object> lastCompletedActions, DogData dogData) {
        List<object> lockedWishValues = new List<object>();
        List<object> unlockedWishValues = new List<object>();
        switch (wishActivity) {
            case PuppyPalaceEnums.eActivity.GROOMING: {
                unlockedWishValues.Add(PuppyPalaceEnums.eActivity.GROOMING);
                break;
            }
            case PuppyPalaceEnums.eActivity.PHOTOS: {
                foreach (object backgroundObject in Enum.GetValues(typeof(PuppyPalaceEnums.ePhotoBackgroundsProps))) {
                    PuppyPalaceEnums.ePhotoBackgroundsProps background = (PuppyPalaceEnums.ePhotoBackgroundsProps)backgroundObject;
                    // When the dog's current activity data is a photo shoot, the backgrounds it is
                    // already using as background or character sticker are skipped. Otherwise only
                    // NONE is skipped here; the check below keeps NONE out in every case.
                    if (dogData.ActivityData is PhotosActivityData) {
                        PhotosActivityData photoShootData = dogData.ActivityData as PhotosActivityData;
                        if (photoShootData.BackgroundId == background || photoShootData.CharacterStickerId == background) {
                            continue;
                        }
                    }
                    else if (background == PuppyPalaceEnums.ePhotoBackgroundsProps.NONE) {
                        continue;
                    }
                    if (background != PuppyPalaceEnums.ePhotoBackgroundsProps.NONE) {
                        // Each item's lock state is looked up by its enum name through
                        // LockableItem.IsItemUnlocked; the same lookup is used for toys, foods and
                        // clothing.
                        if (TelraTia.PackDefinitionModule.LockableItem.IsItemUnlocked(background.ToString())) {
                            unlockedWishValues.Add(background);
                        }
                        else {
                            lockedWishValues.Add(background);
                        }
                    }
                }
                // The PHOTOS activity itself is always an unlocked candidate, so a photo wish can
                // have no specific background.
                unlockedWishValues.Add(PuppyPalaceEnums.eActivity.PHOTOS);
                break;
            }
            case PuppyPalaceEnums.eActivity.TOYS: {
                // Unlike foods and clothing, toys have no NONE filter, so every toy enum value is
                // a candidate.
                foreach (object toyObject in Enum.GetValues(typeof(PuppyPalaceEnums.eToys))) {
                    PuppyPalaceEnums.eToys toy = (PuppyPalaceEnums.eToys)toyObject;
                    if (TelraTia.PackDefinitionModule.LockableItem.IsItemUnlocked(toy.ToString())) {
                        unlockedWishValues.Add(toy);
                    }
                    else {
                        lockedWishValues.Add(toy);
                    }
                }
                break;
            }
            case PuppyPalaceEnums.eActivity.FOOD: {
                foreach (object foodObject in Enum.GetValues(typeof(PuppyPalaceEnums.eFoods))) {
                    PuppyPalaceEnums.eFoods food = (PuppyPalaceEnums.eFoods)foodObject;
                    if (food != PuppyPalaceEnums.eFoods.NONE) {
                        if (TelraTia.PackDefinitionModule.LockableItem.IsItemUnlocked(food.ToString())) {
                            unlockedWishValues.Add(food);
                        }
                        else {
                            lockedWishValues.Add(food);
                        }
                    }
                }
                break;
            }
            case PuppyPalaceEnums.eActivity.DRESS_UP: {
                foreach (object clothingObject in Enum.GetValues(typeof(PuppyPalaceEnums.eClothing))) {
                    PuppyPalaceEnums.eClothing clothing = (PuppyPalaceEnums.eClothing)clothingObject;
                    if (clothing == PuppyPalaceEnums.eClothing.NONE) {
                        continue;
                    }
                    // Clothing the dog already wears on its eyes or head is never wished for.
                    if (clothing == dogData.ClothingEyes) {
                        continue;
                    }
                    if (clothing == dogData.ClothingHead) {
                        continue;
                    }
                    if (TelraTia.PackDefinitionModule.LockableItem.IsItemUnlocked(clothing.ToString())) {
                        unlockedWishValues.Add(clothing);
                    }
                    else {
                        lockedWishValues.Add(clothing);
                    }
                }
                break;
            }
        }

        // Removes values from the recent wishes and completed actions from both lists so the dog
        // does not immediately ask for them again. Remove uses Equals, so matching is by enum type
        // and value.
        foreach (object lastWishValue in lastWishValues) {
            unlockedWishValues.Remove(lastWishValue);
            lockedWishValues.Remove(lastWishValue);
        }
        foreach (object lastCompletedAction in lastCompletedActions) {
            unlockedWishValues.Remove(lastCompletedAction);
            lockedWishValues.Remove(lastCompletedAction);
        }

        // The thresholds are tested from Happy down, and the first one met picks the chance. With
        // the defaults, happiness 0.6 is below 0.75 but at least 0.50, so the Energic chance of
        // 0.33 applies. Below the Neutral meter, the Puppy Eyes chance applies.
        float happiness = dogData.HappinessData.HappinessValue;
        float chanceForLocked;
        if (happiness >= ConfigurationManager.Instance.GetFloatValue("VisualState_Happy_Meter", 0.75f)) {
            chanceForLocked = ConfigurationManager.Instance.GetFloatValue("VisualState_Happy_FromPack", DEFAULT_VISUAL_STATE_HAPPY_FROM_PACK_VALUE);
        }
        else if (happiness >= ConfigurationManager.Instance.GetFloatValue("VisualState_Energic_Meter", 0.50f)) {
            chanceForLocked = ConfigurationManager.Instance.GetFloatValue("VisualState_Energic_FromPack", DEFAULT_VISUAL_STATE_ENERGIC_FROM_PACK_VALUE);
        }
        else if (happiness >= ConfigurationManager.Instance.GetFloatValue("VisualState_Neutral_Meter", 0.25f)) {
            chanceForLocked = ConfigurationManager.Instance.GetFloatValue("VisualState_Neutral_FromPack", DEFAULT_VISUAL_STATE_NEUTRAL_KFROM_PACK_VALUE);
        }
        else {
            chanceForLocked = ConfigurationManager.Instance.GetFloatValue("VisualState_PuppyEyes_FromPack", DEFAULT_VISUAL_STATE_PUPPY_EYES_FROM_PACK_VALUE);
        }

        object wishValue = null;
        // IF: player already completed a level AND the chance to receive a locked wish value has occured AND there is at least one potential locked wish value
        float roll = UnityEngine.Random.Range(0.0f, 1.0f);
        // A locked value is chosen only if the player has completed at least one level, the roll
        // is within the chance, and locked candidates exist. With a chance of 0.66, a roll of 0.5
        // picks a locked item if there is one. If any of these conditions fails, the unlocked
        // branch is tried instead.
        if (SaveManager.Instance.Load("LEVELCOMPLETE_COUNT", 0) > 0 && roll <= chanceForLocked && lockedWishValues.Count > 0) {
            wishValue = lockedWishValues[UnityEngine.Random.Range(0, lockedWishValues.Count)];
        }
        // OR IF: we haven't got a wish value given to us from the locked wish values, but there are some unlocked wish values to pick from
        else if (unlockedWishValues.Count > 0) {
            wishValue = unlockedWishValues[UnityEngine.Random.Range(0, unlockedWishValues.Count)];
        }
        return wishValue;
    }

    /// <summary>
    /// Plays the unhappy lines only when the VO window is idle and the current dog's happiness is
    /// below UNHAPPY_HAPPINESS_VALUE. The countdown is reset at the end whether or not anything
    /// played.
    /// </summary>
    private void PlayVOPrompt() {
        DogData dogData = DogManager.Instance.GetDogData(PersistantObjetManager.Instance.CurrentDog.DogType);
        if (PersistantObjetManager.Instance.VOWindow.IsNothingQueuedOrPlaying && dogData.HappinessData.HappinessValue < UNHAPPY_HAPPINESS_VALUE) {
            // VO the dog is Unhappy
            List<string> voToPlay = new List<string>();
            // Dog name VO part
            switch (PersistantObjetManager.Instance.CurrentDog.DogType) {
                case PuppyPalaceEnums.eDog.PUPCAKE: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Pupcake");
                    break;
                }
                case PuppyPalaceEnums.eDog.SCOUTY: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Scouty");
                    break;
                }
                case PuppyPalaceEnums.eDog.CINNAPUP: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Cinnapup");
                    break;
                }
                case PuppyPalaceEnums.eDog.PITTERPATCH: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Pitterpatch");
                    break;
                }
                case PuppyPalaceEnums.eDog.HENNA: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Henna");
                    break;
                }
                case PuppyPalaceEnums.eDog.MARMALADE: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Marmalade");
                    break;
                }
                case PuppyPalaceEnums.eDog.CHIFFON: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_Chiffon");
                    break;
                }
                case PuppyPalaceEnums.eDog.TOM_TOM: {
                    voToPlay.Add("Happiness/Unhappy/Unhappy_TomTom");
                    break;
                }
            }
            // Gender VO part
            if (dogData.Gender == PuppyPalaceEnums.eDogGender.FEMALE) {
                voToPlay.Add("Happiness/Unhappy/Unhappy_Female_Part2");
            }
            else {
                voToPlay.Add("Happiness/Unhappy/Unhappy_Male_Part2");
            }

            // The name part is queued first, then the gender part. A dog type with no case here
            // gets only the gender part.
            foreach (string vo in voToPlay) {
                PersistantObjetManager.Instance.VOWindow.PlayVO(vo, true, false, true, null);
            }
        }
        m_VOPromptTime = VO_PROMPT_DELAY;
    }

    /// <summary>
    /// Chooses one wish-complete line by gender and activity. PHOTOS uses the picture line only
    /// when the supplied values include the PHOTOS activity itself. An activity with no case leaves
    /// the string empty, so nothing plays.
    /// </summary>
    private void PlayVOWishGranted(PuppyPalaceEnums.eActivity wishActivity, List<object> wishValues = null) {
        if (PersistantObjetManager.Instance.CurrentDog != null) {
            string voToPlay = string.Empty;
            DogData dogData = DogManager.Instance.GetDogData(PersistantObjetManager.Instance.CurrentDog.DogType);
            if (dogData.Gender == PuppyPalaceEnums.eDogGender.FEMALE) {
                switch (wishActivity) {
                    case PuppyPalaceEnums.eActivity.GROOMING:
                    case PuppyPalaceEnums.eActivity.DRESS_UP: {
                        voToPlay = "Happiness/WishComplete/WishComplete_Generic_Female";
                        break;
                    }
                    case PuppyPalaceEnums.eActivity.PHOTOS: {
                        if (wishValues != null && wishValues.Contains(PuppyPalaceEnums.eActivity.PHOTOS)) {
                            voToPlay = "Happiness/WishComplete/WishComplete_Picture_Female";
                        }
                        else {
                            voToPlay = "Happiness/WishComplete/WishComplete_Generic_Female";
                        }
                        break;
                    }
                    case PuppyPalaceEnums.eActivity.TOYS: {
                        voToPlay = "Happiness/WishComplete/WishComplete_Toy_Female";
                        break;
                    }
                    case PuppyPalaceEnums.eActivity.FOOD: {
                        voToPlay = "Happiness/WishComplete/WishComplete_Food_Female";
                        break;
                    }
                }
            }
            else {
                switch (wishActivity) {
                    case PuppyPalaceEnums.eActivity.GROOMING:
                    case PuppyPalaceEnums.eActivity.DRESS_UP: {
                        voToPlay = "Happiness/WishComplete/WishComplete_Generic_Male";
                        break;
                    }
                    case PuppyPalaceEnums.eActivity.PHOTOS: {
                        if (wishValues != null && wishValues.Contains(PuppyPalaceEnums.eActivity.PHOTOS)) {
                            voToPlay = "Happiness/WishComplete/WishComplete_Picture_Male";
                        }
                        else {
                            voToPlay = "Happiness/WishComplete/WishComplete_Generic_Male";
                        }
                        break;
                    }
                    case PuppyPalaceEnums.eActivity.TOYS: {
                        voToPlay = "Happiness/WishComplete/WishComplete_Toy_Male";
                        break;
                    }
                    case PuppyPalaceEnums.eActivity.FOOD: {
                        voToPlay = "Happiness/WishComplete/WishComplete_Food_Male";
                        break;
                    }
                }
            }

            if (!string.IsNullOrEmpty(voToPlay)) {
                // Random.Range(3, 9) yields 3 to 8, giving names such as "Misc/MiscFeedback5".
                string miscVO = string.Format("{0}{1}", "Misc/MiscFeedback", UnityEngine.Random.Range(MIN_MISC_VO, MAX_MISC_VO + 1));
                // The misc feedback line is queued before the wish-complete line.
                PersistantObjetManager.Instance.VOWindow.PlayVO(miscVO, false, true, true, null);
                PersistantObjetManager.Instance.VOWindow.PlayVO(voToPlay, true, false, true, null);
            }
        }
    }

    /// <summary>
    /// Plays nothing without a current dog or when the count-based gate
    /// GenericFunctions.CanPlayVO_CountBased refuses.
    /// </summary>
    private void PlayVOActionCompleted() {
        if (PersistantObjetManager.Instance.CurrentDog != null && GenericFunctions.CanPlayVO_CountBased("Happiness/Happiness/Happiness_Increase_Female1",3)) {
            List<string> voToPlay = new List<string>();
            float neutralHappinessValue = ConfigurationManager.Instance.GetFloatValue("VisualState_Neutral_Meter", 0.25f);
            DogData dogData = DogManager.Instance.GetDogData(PersistantObjetManager.Instance.CurrentDog.DogType);
            if (dogData.Gender == PuppyPalaceEnums.eDogGender.FEMALE) {
                if (dogData.HappinessData.DidLastActionIncreaseHappiness()) {
                    voToPlay.Add("Happiness/Happiness/Happiness_Increase_Female1");
                }
                if (dogData.HappinessData.HappinessValue > neutralHappinessValue) {
                    voToPlay.Add("Happiness/Happiness/Happiness_Increase_Female2");
                }
                voToPlay.Add("Happiness/Happiness/Happiness_Increase_Female3");
            }
            else {
                if (dogData.HappinessData.DidLastActionIncreaseHappiness()) {
                    voToPlay.Add("Happiness/Happiness/Happiness_Increase_Male1");
                }
                if (dogData.HappinessData.HappinessValue > neutralHappinessValue) {
                    voToPlay.Add("Happiness/Happiness/Happiness_Increase_Male2");
                }
                voToPlay.Add("Happiness/Happiness/Happiness_Increase_Male3");
            }
            // The third line is always added, so this check always passes and exactly one line is
            // picked.
            if (voToPlay.Count > 0) {
                string actionVO = voToPlay[UnityEngine.Random.Range(0, voToPlay.Count)];
                PersistantObjetManager.Instance.VOWindow.PlayVO(actionVO, false, false, true, null);
            }
        }
    }
}
