/// <summary>
/// Holds the voice-over clip paths, each a relative "Folder/Clip" string, grouped by intro, menu,
/// food, grooming, photo, toys, happiness, miscellaneous and store. In the puppy-named groups the
/// constant uses upper snake case and the clip uses camel case, so TOM_TOM maps to TomTom. Gendered
/// variants come in pairs whose paths differ only in Female versus Male. Because these are const
/// strings, they are inlined into the calling code when it is compiled, so a changed path also
/// needs callers in other assemblies rebuilt.
/// </summary>
public static class PuppyPalaceVOs {
	
	//Intro

	public const string INTRO_NARRATION_1 = "Intro/Intro_Narration1";

	//Main Menu

	public const string MAIN_MENU_CHIFFON = "Menu/Menu_Chiffon";
	/// <summary>
	/// Each per-puppy menu path is "Menu/Menu_" plus the puppy's clip name; for example,
	/// MAIN_MENU_PITTERPATCH gives Menu/Menu_Pitterpatch.
	/// </summary>
	public const string MAIN_MENU_CINNAPUP = "Menu/Menu_Cinnapup";
	public const string MAIN_MENU_HENNA = "Menu/Menu_Henna";
	public const string MAIN_MENU_MARMALADE = "Menu/Menu_Marmalade";
	public const string MAIN_MENU_PITTERPATCH = "Menu/Menu_Pitterpatch";
	public const string MAIN_MENU_PUPCAKE = "Menu/Menu_Pupcake";
	public const string MAIN_MENU_SCOUTY = "Menu/Menu_Scouty";
	public const string MAIN_MENU_TOM_TOM = "Menu/Menu_TomTom";

	/// <summary>
	/// These general menu clips share the Menu folder and the Menu_ prefix with the per-puppy clips
	/// above.
	/// </summary>
	public const string MAIN_MENU_CHOOSE_PUPPY = "Menu/Menu_ChoosePuppy";
	public const string MAIN_MENU_GAME_TITLE = "Menu/Menu_GameTitle";
	public const string MAIN_MENU_WISH_BUBBLE = "Menu/Menu_WishBubble";

	// Food Activity

	public const string FOOD_ACTIVITY_FEEDBACK_1 = "Food/Food_Feedback1"; // good job
	public const string FOOD_ACTIVITY_FEEDBACK_2 = "Food/Food_Feedback2"; // getting better
	/// <summary>
	/// Only the third food feedback is split by gender; the first two are single clips.
	/// </summary>
	public const string FOOD_ACTIVITY_FEEDCACK_3_FEMALE = "Food/Food_Feedback3_Female"; // child female
	public const string FOOD_ACTIVITY_FEEDCACK_3_MALE = "Food/Food_Feedback3_Male"; // child male
	public const string FOOD_ACTIVITY_INTRO = "Food/Food_Intro";
	public const string FOOD_ACTIVITY_TAP_TO_EAT_1 = "Food/Food_TapToEat1";

	// Grooming Activity

	public const string GROOMING_ACTIVITY_CHIFFON = "Grooming/Grooming_Chiffon";
	/// <summary>
	/// The per-puppy grooming clips follow the same pattern as the menu set: Grooming/Grooming_
	/// plus the camel-case puppy name.
	/// </summary>
	public const string GROOMING_ACTIVITY_CINNAPUP = "Grooming/Grooming_Cinnapup";
	public const string GROOMING_ACTIVITY_HENNA = "Grooming/Grooming_Henna";
	public const string GROOMING_ACTIVITY_MARMALADE = "Grooming/Grooming_Marmalade";
	public const string GROOMING_ACTIVITY_PITTERPATCH = "Grooming/Grooming_Pitterpatch";
	public const string GROOMING_ACTIVITY_PUPCAKE = "Grooming/Grooming_Pupcake";
	public const string GROOMING_ACTIVITY_SCOUTY = "Grooming/Grooming_Scouty";
	public const string GROOMING_ACTIVITY_TOM_TOM = "Grooming/Grooming_TomTom";

	/// <summary>
	/// The completion clips are numbered 1 and 2 and are not split by gender.
	/// </summary>
	public const string GROOMING_ACTIVITY_COMPLETE_1 = "Grooming/Grooming_Complete1"; // wow
	public const string GROOMING_ACTIVITY_COMPLETE_2 = "Grooming/Grooming_Complete2"; // well done
	public const string GROOMING_ACTIVITY_FEEDBACK_1 = "Grooming/Grooming_Feedback1";
	public const string GROOMING_ACTIVITY_FEEDBACK_2 = "Grooming/Groooming_Feedback2";
	public const string GROOMING_ACTIVITY_FEEDBACK_3 = "Grooming/Groooming_Feedback3";
	public const string GROOMING_ACTIVITY_FEEDBACK_4 = "Grooming/Groooming_Feedback4";
	public const string GROOMING_ACTIVITY_INCORRECT = "Grooming/Grooming_Incorrect"; // does not go to water bowl
	/// <summary>
	/// Steps 1 and 2 are single clips, but step 3 exists only as a gendered pair, so choosing the
	/// step-3 clip also means choosing a gender.
	/// </summary>
	public const string GROOMING_ACTIVITY_STEP_1 = "Grooming/Grooming_Step1";
	public const string GROOMING_ACTIVITY_STEP_2 = "Grooming/Grooming_Step2";
	public const string GROOMING_ACTIVITY_STEP_3_FEMALE = "Grooming/Grooming_Step3_Female"; // does NOT go to water bowl // female
	public const string GROOMING_ACTIVITY_STEP_3_MALE = "Grooming/Grooming_Step3_Male"; // does NOT go to water bowl // male
	public const string GROOMING_ACTIVITY_STILL_DIRTY_1 = "Grooming/Grooming_StillDirty1";
	public const string GROOMING_ACTIVITY_STILL_DIRTY_2 = "Grooming/Grooming_StillDirty2";
	public const string GROOMING_ACTIVITY_TIME_FOR_BATH = "Grooming/Grooming_TimeForBath";

	// Photo Activity

	public const string PHOTOS_ACTIVITY_CHEESE = "Photo/Photo_Cheese";
	public const string PHOTOS_ACTIVITY_FEEDBACK_1 = "Photo/Photo_Feedback1"; // last image
	public const string PHOTOS_ACTIVITY_FEEDBACK_2 = "Photo/Photo_Feedback2"; // not last image
	/// <summary>
	/// The intro paths are not numbered the same way: the first is Photo_Intro with no 1, while the
	/// second ends in 2, so a name built from a counter starting at 1 would not match the first.
	/// </summary>
	public const string PHOTOS_ACTIVITY_INTRO_1 = "Photo/Photo_Intro"; // supports multiple pieces of sequential audio
	public const string PHOTOS_ACTIVITY_INTRO_2 = "Photo/Photo_Intro2";
	public const string PHOTOS_ACTIVITY_SAVE_SHARE = "Photo/Photo_SaveShare";
	public const string PHOTOS_ACTIVITY_TAP_CAMERA = "Photo/Photo_TapCamera";

	// Toy Activity

	public const string TOYS_ACTIVITY_BALL = "Toys/Toys_Ball";
	public const string TOYS_ACTIVITY_BUTTERFLY = "Toys/Toys_Butterfly";
	public const string TOYS_ACTIVITY_FRISBEE = "Toys/Toys_Frisbee";
	public const string TOYS_ACTIVITY_HUCK_MOBILE = "Toys/Toys_HuckMobile";
	/// <summary>
	/// Here the constant name and the clip name differ: JACK_IN_THE_BOX points to Toys_JackBox, and
	/// HUCK_MOBILE above points to Toys_HuckMobile.
	/// </summary>
	public const string TOYS_ACTIVITY_JACK_IN_THE_BOX = "Toys/Toys_JackBox";
	public const string TOYS_ACTIVITY_RADIO = "Toys/Toys_Radio";
	public const string TOYS_ACTIVITY_SQUISHY_TOY = "Toys/Toys_SquishyToy";
	public const string TOYS_ACTIVITY_STICK = "Toys/Toys_Stick";
	public const string TOYS_ACTIVITY_INTRO = "Toys/Toys_Intro"; // female // continuous play

	// Happiness Calculator

	public const string HAPPINESS_VALUE_DECREASE_FEMALE = "Happiness/Happiness/Happiness_Decrease_Female";
	/// <summary>
	/// Decrease has one clip per gender, while increase below has three numbered clips per gender.
	/// </summary>
	public const string HAPPINESS_VALUE_DECREASE_MALE = "Happiness/Happiness/Happiness_Decrease_Male";

	/// <summary>
	/// Increase clips run from 1 to 3 for each gender, with the same numbering for both; for
	/// example, FEMALE_2 and MALE_2 differ only in Female2 versus Male2.
	/// </summary>
	public const string HAPPINESS_VALUE_INCREASE_FEMALE_1 = "Happiness/Happiness/Happiness_Increase_Female1";
	public const string HAPPINESS_VALUE_INCREASE_FEMALE_2 = "Happiness/Happiness/Happiness_Increase_Female2";
	public const string HAPPINESS_VALUE_INCREASE_FEMALE_3 = "Happiness/Happiness/Happiness_Increase_Female3";

	public const string HAPPINESS_VALUE_INCREASE_MALE_1 = "Happiness/Happiness/Happiness_Increase_Male1";
	public const string HAPPINESS_VALUE_INCREASE_MALE_2 = "Happiness/Happiness/Happiness_Increase_Male2";
	public const string HAPPINESS_VALUE_INCREASE_MALE_3 = "Happiness/Happiness/Happiness_Increase_Male3";

    #region Unhappiness

    /// <summary>
    /// Each puppy has two full-happiness clips. The _1 constant names the clip ending in _Alt and
    /// the _2 constant names the plain one, so the constant's number does not appear in the clip
    /// name.
    /// </summary>
    public const string HAPPINESS_VALUE_FULL_CHIFFON_1 = "Happiness/Happiness/Happiness_Full_Chiffon_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_CHIFFON_2 = "Happiness/Happiness/Happiness_Full_Chiffon"; // ends in male

	public const string HAPPINESS_VALUE_FULL_CINNAPUP_1 = "Happiness/Happiness/Happiness_Full_Cinnapup_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_CINNAPUP_2 = "Happiness/Happiness/Happiness_Full_Cinnapup";

	public const string HAPPINESS_VALUE_FULL_HENNA_1 = "Happiness/Happiness/Happiness_Full_Henna_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_HENNA_2 = "Happiness/Happiness/Happiness_Full_Henna"; // ends in male

	public const string HAPPINESS_VALUE_FULL_MARMALADE_1 = "Happiness/Happiness/Happiness_Full_Marmalade_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_MARMALADE_2 = "Happiness/Happiness/Happiness_Full_Marmalade";

	public const string HAPPINESS_VALUE_FULL_PITTERPATCH_1 = "Happiness/Happiness/Happiness_Full_Pitterpatch_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_PITTERPATCH_2 = "Happiness/Happiness/Happiness_Full_Pitterpatch"; // ends in male

	public const string HAPPINESS_VALUE_FULL_PUPCAKE_1 = "Happiness/Happiness/Happiness_Full_Pupcake_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_PUPCAKE_2 = "Happiness/Happiness/Happiness_Full_Pupcake";

	public const string HAPPINESS_VALUE_FULL_SCOUTY_1 = "Happiness/Happiness/Happiness_Full_Scouty_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_SCOUTY_2 = "Happiness/Happiness/Happiness_Full_Scouty";

	public const string HAPPINESS_VALUE_FULL_TOM_TOM_1 = "Happiness/Happiness/Happiness_Full_TomTom_Alt"; // ends in female
	public const string HAPPINESS_VALUE_FULL_TOM_TOM_2 = "Happiness/Happiness/Happiness_Full_TomTom";

	/// <summary>
	/// These generic full-happiness clips are split by gender instead of by puppy.
	/// </summary>
	public const string HAPPINESS_VALUE_FULL_FEMALE = "Happiness/Happiness/Happiness_Full_Female"; // part 2
	public const string HAPPINESS_VALUE_FULL_MALE = "Happiness/Happiness/Happiness_Full_Male"; // part 2

	/// <summary>
	/// The low-happiness clips live in the Unhappy subfolder and use Unhappy_ as their prefix
	/// instead of Happiness_. There is one clip for each of the eight puppies in the menu set.
	/// </summary>
	public const string HAPPINESS_VALUE_LOW_CHIFFON = "Happiness/Unhappy/Unhappy_Chiffon";
	public const string HAPPINESS_VALUE_LOW_CINNAPUP = "Happiness/Unhappy/Unhappy_Cinnapup";
	public const string HAPPINESS_VALUE_LOW_HENNA = "Happiness/Unhappy/Unhappy_Henna";
	public const string HAPPINESS_VALUE_LOW_MARMALADE = "Happiness/Unhappy/Unhappy_Marmalade";
	public const string HAPPINESS_VALUE_LOW_PITTERPATCH = "Happiness/Unhappy/Unhappy_Pitterpatch";
	public const string HAPPINESS_VALUE_LOW_PUPCAKE = "Happiness/Unhappy/Unhappy_Pupcake";
	public const string HAPPINESS_VALUE_LOW_SCOUTY = "Happiness/Unhappy/Unhappy_Scouty";
	public const string HAPPINESS_VALUE_LOW_TOM_TOM = "Happiness/Unhappy/Unhappy_TomTom";

	/// <summary>
	/// These gendered follow-ups to the per-puppy low clips carry both the gender and Part2 in
	/// their paths.
	/// </summary>
	public const string HAPPINESS_VALUE_LOW_FEMALE_PART_2 = "Happiness/Unhappy/Unhappy_Female_Part2"; // ends in female
    public const string HAPPINESS_VALUE_LOW_MALE_PART_2 = "Happiness/Unhappy/Unhappy_Male_Part2"; // ends in male

    /// <summary>
    /// The reminder clips live in the OtherPuppies subfolder; the constant numbers 1 and 2 map to
    /// the names Lonely and Wishes, not to numbered clips.
    /// </summary>
    public const string HAPPINESS_DOG_REMINDER_1 = "Happiness/OtherPuppies/OtherPuppies_Lonely"; // ends in female
	public const string HAPPINESS_DOG_REMINDER_2 = "Happiness/OtherPuppies/OtherPuppies_Wishes"; // ends in male

	/// <summary>
	/// These per-puppy wish-bubble clips sit in the WishBubble subfolder and are separate from
	/// MAIN_MENU_WISH_BUBBLE in the Menu folder.
	/// </summary>
	public const string HAPPINESS_WISH_BUBBLE_CHIFFON = "Happiness/WishBubble/WishBubble_Chiffon";
	public const string HAPPINESS_WISH_BUBBLE_CINNAPUP = "Happiness/WishBubble/WishBubble_Cinnapup";
	public const string HAPPINESS_WISH_BUBBLE_HENNA = "Happiness/WishBubble/WishBubble_Henna";
	public const string HAPPINESS_WISH_BUBBLE_MARMALADE = "Happiness/WishBubble/WishBubble_Marmalade";
	public const string HAPPINESS_WISH_BUBBLE_PITTERPATCH = "Happiness/WishBubble/WishBubble_Pitterpatch";
	public const string HAPPINESS_WISH_BUBBLE_PUPCAKE = "Happiness/WishBubble/WishBubble_Pupcake";
	public const string HAPPINESS_WISH_BUBBLE_SCOUTY = "Happiness/WishBubble/WishBubble_Scouty";
	public const string HAPPINESS_WISH_BUBBLE_TOM_TOM = "Happiness/WishBubble/WishBubble_TomTom";

	/// <summary>
	/// A single part-2 wish-bubble clip, with no per-puppy or per-gender variant.
	/// </summary>
	public const string HAPPINESS_WISH_BUBBLE_PART_2 = "Happiness/WishBubble/WishBubble_Part2"; // ends in male

	/// <summary>
	/// The wish-complete clips pair a topic (food, generic, photos or toys) with a gender; the
	/// photo constants point to clip names using Picture, not Photo.
	/// </summary>
	public const string HAPPINESS_WISH_COMPLETED_FOOD_FEMALE = "Happiness/WishComplete/WishComplete_Food_Female";
	public const string HAPPINESS_WISH_COMPLETED_FOOD_MALE = "Happiness/WishComplete/WishComplete_Food_Male";

	public const string HAPPINESS_WISH_COMPLETED_GENERIC_FEMALE = "Happiness/WishComplete/WishComplete_Generic_Female";
	public const string HAPPINESS_WISH_COMPLETED_GENERIC_MALE = "Happiness/WishComplete/WishComplete_Generic_Male";

	public const string HAPPINESS_WISH_COMPLETED_PHOTOS_FEMALE = "Happiness/WishComplete/WishComplete_Picture_Female";
    public const string HAPPINESS_WISH_COMPLETED_PHOTOS_MALE = "Happiness/WishComplete/WishComplete_Picture_Male";

    public const string HAPPINESS_WISH_COMPLETED_TOYS_FEMALE = "Happiness/WishComplete/WishComplete_Toy_Female";
	public const string HAPPINESS_WISH_COMPLETED_TOYS_MALE = "Happiness/WishComplete/WishComplete_Toy_Male";

    #endregion

    // Miscellaneous

    public const string MISC_FEEDBACK_PREFIX = "Misc/MiscFeedback";
    /// <summary>
    /// Each numbered feedback path equals MISC_FEEDBACK_PREFIX plus its number; for example, the
    /// prefix joined with "2" gives Misc/MiscFeedback2, the value of MISC_FEEDBACK_2.
    /// </summary>
    public const string MISC_FEEDBACK_1 = "Misc/MiscFeedback1"; // child female
	public const string MISC_FEEDBACK_2 = "Misc/MiscFeedback2"; // child male

    // Store

    #region Store
    public const string STORE_CHIFFON = "Store/Store_Chiffon";
	/// <summary>
	/// The puppy-named store clips follow the same Store/Store_ plus camel-case name pattern as the
	/// menu set.
	/// </summary>
	public const string STORE_CINNAPUP = "Store/Store_Cinnapup";
	public const string STORE_HENNA = "Store/Store_Henna";
	public const string STORE_MARMALADE = "Store/Store_Marmalade";
	public const string STORE_PITTERPATCH = "Store/Store_Pitterpatch";
	public const string STORE_SCOUTY = "Store/Store_Scouty";
	public const string STORE_TOM_TOM = "Store/Store_TomTom";
	/// <summary>
	/// The pack clips share the Store folder; the activities pack has part 2 and part 3 clips, and
	/// the puppy pack has a part 2 clip.
	/// </summary>
	public const string STORE_ACTIVITIES_PACK_PART_2 = "Store/Store_ActivitiesPack_Part2";
	public const string STORE_ACTIVITIES_PACK_PART_3 = "Store/Store_ActivitiesPack_Part3";
	public const string STORE_PHOTO_PACK = "Store/Store_PhotoPack";
	public const string STORE_PUPPY_PACK_PART_2 = "Store/Store_PuppyPack_Part2";
	public const string STORE_TOY_PACK = "Store/Store_ToyPack";
	public const string STORE_TREAT_PACK = "Store/Store_TreatPack";
	/// <summary>
	/// The unlock-all announcement is split into two numbered clips.
	/// </summary>
	public const string STORE_UNLOCK_ALL_1 = "Store/Store_UnlockAll1"; // @"...for {0} {1}"
	public const string STORE_UNLOCK_ALL_2 = "Store/Store_UnlockAll2";

	/// <summary>
	/// This path reads Store_NeedBudgeClub while the constant reads CLUB_NEED_BUDGE_CLUB, so match
	/// clips by path rather than by constant name.
	/// </summary>
	public const string STORE_CLUB_NEED_BUDGE_CLUB = "Store/Store_NeedBudgeClub";
    #endregion
}
