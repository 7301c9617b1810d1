// The start's builders for the main menu, the dogs, the persistent objects and the more-apps
// buttons. World units are the launch camera's (10 units high).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The step name is appended with no separator, so DogStep("Bark", ...) registers the path
        /// "Prefabs/Dog/DogAnimations/AnimationBark".
        /// </summary>
        private const string DOG_ANIMATIONS = "Prefabs/Dog/DogAnimations/Animation";

        /// <summary>
        /// Every registration below passes a builder delegate, not a built object, so RegisterMenu
        /// itself creates no GameObject; the scene and prefab builders run later, from their
        /// registered names and paths.
        /// </summary>
        private static void RegisterMenu()
        {
            SceneManager.Register("MainMenu", BuildMainMenu);
            Resources.RegisterPrefab("Prefabs/Menu/Padlock", () => Art("Padlock", null, Vector3.zero, "UI/Menu/padlock"));
            Resources.RegisterPrefab("Prefabs/PersistantObjects", BuildPersistantObjects);
            Resources.RegisterPrefab("Prefabs/Dog/Dog", BuildDog);
            Resources.RegisterPrefab("Prefabs/Dog/SleepingDog", () => Build.Object<SleepingDog>("SleepingDog").gameObject);
            Resources.RegisterPrefab("Prefabs/Dog/SleepingDogs/ZZZ", () => Animated(Art("ZZZ", null, new Vector3(0.5f, 0.8f, -0.1f), "UI/Menu/zzz"), "zzz", true).gameObject);
            Resources.RegisterPrefab("Prefabs/GameScene/Common/WishBubbleContainer", BuildWishBubble);
            foreach (PuppyPalaceEnums.eDog dog in Enum.GetValues(typeof(PuppyPalaceEnums.eDog)))
            {
                // name is declared inside the loop body, so each iteration's lambdas capture their
                // own copy and build that dog, not the last value of the enum.
                string name = dog.ToString();
                Resources.RegisterPrefab("Prefabs/Dog/SpriteControllers/" + name, () => BuildSpriteController(name));
                // The sleeping picture of each dog comes from "Dogs/<name>/sleeping" and loops the
                // single clip "sleep".
                Resources.RegisterPrefab("Prefabs/Dog/SleepingDogs/" + name, () => Animated(Art("Sleeping" + name, null, Vector3.zero, "Dogs/" + name + "/sleeping"), "sleep", true).gameObject);
            }
            // Each line makes a one-clip animation prefab with the sound it cues; the clip names
            // bark, joy, reaction, bite, lick, dance, smile and idle1 to idle5 are the ones
            // BuildSpriteController adds to every puppy's Animation.
            DogStep("Bark", "bark", DogAnimation.eSFXType.BARK);
            DogStep("JoyReaction", "joy", DogAnimation.eSFXType.TWO_BARKS);
            DogStep("ShortReaction", "reaction", DogAnimation.eSFXType.NONE);
            DogStep("Biting", "bite", DogAnimation.eSFXType.NONE);
            DogStep("Licking", "lick", DogAnimation.eSFXType.LICKING_LIPS);
            DogStep("RunAway", "DogRunAway", DogAnimation.eSFXType.NONE);
            DogStep("RunBack", "DogRunBack", DogAnimation.eSFXType.NONE);
            DogStep("Dance", "dance", DogAnimation.eSFXType.NONE);
            DogStep("Smile", "smile", DogAnimation.eSFXType.NONE);
            // Gives EmotionIdle1 to EmotionIdle5, playing idle1 to idle5, all without a sound.
            for (int i = 1; i <= 5; i++)
            {
                DogStep("EmotionIdle" + i, "idle" + i, DogAnimation.eSFXType.NONE);
            }
            // The two locations share one builder and differ only in prefab name and the button's
            // position on its canvas.
            MoreAppsButton("MainMenu_MoreAppsButton", new Vector2(560f, 300f));
            MoreAppsButton("InGame_MoreAppsButton", new Vector2(560f, -200f));
        }

        /// <summary>An object showing a sprite, nothing more.</summary>
        private static GameObject Art(string name, Transform parent, Vector3 position, string sprite)
        {
            GameObject go = Build.Object(name, parent, position);
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprite);
            return go;
        }

        /// <summary>A legacy Animation holding the clips of Resources "Animations/&lt;name&gt;", the first one its default.</summary>
        private static Animation Animated(GameObject go, string clips, bool loop)
        {
            // Reusing an existing Animation lets several calls on one object add their clips to
            // the same component, as BuildSpriteController does with two calls.
            Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            // clips is a space-separated list; for "idle1 idle2" the resources "Animations/idle1"
            // and "Animations/idle2" are loaded and each is added under its own name.
            foreach (string name in clips.Split(' '))
            {
                AnimationClip clip = Resources.Load<AnimationClip>("Animations/" + name);
                // The loop flag applies to every clip of the list, so a caller wanting mixed wrap
                // modes calls Animated once per group.
                clip.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
                animation.AddClip(clip, name);
                // Only the first clip ever added becomes the default: after "bark joy ..." then
                // "idle1 ...", animation.clip stays bark.
                animation.clip = animation.clip ?? clip;
            }
            return animation;
        }

        /// <summary>A dog's animation step: one clip of its sprite controller and the sound it cues.</summary>
        private static void DogStep(string name, string clip, DogAnimation.eSFXType sfx)
        {
            // The clip name and its sound go in at the same index, so m_Animations[i] and
            // m_AnimationSFXTypes[i] stay paired.
            Resources.RegisterPrefab(DOG_ANIMATIONS + name, () =>
            {
                var animation = Build.Object<DogAnimation>("Animation" + name);
                animation.m_Animations.Add(clip);
                animation.m_AnimationSFXTypes.Add(sfx);
                return animation.gameObject;
            });
        }

        /// <summary>The more-apps button of a location: the channel's more-games button on a canvas.</summary>
        private static void MoreAppsButton(string name, Vector2 position)
        {
            Resources.RegisterPrefab("Prefabs/MoreApps/" + name, () =>
            {
                // The canvas takes the location's name, so each prefab's root is named after it.
                Canvas canvas = Build.Canvas(name);
                Build.Button("MoreAppsButton", canvas.transform, position, "More games").gameObject.AddComponent<Button_MoreGame>();
                return canvas.gameObject;
            });
        }

        /// <summary>
        /// The menu view: a cushion and a button per menu puppy (in the order of eDog, two rows of
        /// four), the settings and store buttons, the logo and its lettering in the player's language,
        /// the padlock prefab.
        /// </summary>
        private static void BuildMainMenu()
        {
            var menu = Build.Object<MainMenuView>("MainMenu");
            // While the menu shows, the back key asks the SDK to quit.
            menu.gameObject.AddComponent<AddPanlToEscpaceQuit>().panlType = PanlType.Quit_OnPanl;
            Build.Object<Banner_Start>("Banner", menu.transform).Main_isScene = true;
            Art("Background", menu.transform, new Vector3(0f, 0f, 5f), "UI/Menu/background");
            // Eight puppies in two rows of four: x = -6 + 4 * (i % 4) gives -6, -2, 2, 6, and y is
            // 1.2 for i < 4 and -2.8 after; i = 5 lands at (-2, -2.8).
            for (int i = 0; i < 8; i++)
            {
                var position = new Vector3(-6f + 4f * (i % 4), i < 4 ? 1.2f : -2.8f, 0f);
                // The button is named after the eDog value with the number i.
                string dog = ((PuppyPalaceEnums.eDog)i).ToString();
                DogButton button = Build.Object<DogButton>(dog + "Button", menu.transform, position);
                // The 3 by 3 collider is what a tap on the puppy hits.
                button.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.1f);
                // Buttons and cushions are added in the same order, so m_DogButtons[i] and
                // m_DogCushions[i] belong to the same puppy.
                menu.m_DogButtons.Add(button);
                // The cushion sits half a unit below the button and half a unit further back in
                // depth.
                menu.m_DogCushions.Add(Art("Cushion", menu.transform, position + new Vector3(0f, -0.5f, 0.5f), "UI/Menu/cushion"));
            }
            // Settings and store differ only in side, sprite, telemetry type and flow action
            // string.
            UIButton settings = Build.Sprite("Settings", menu.transform, new Vector3(-8f, 4.2f, 0f), "UI/Menu/settings", Vector2.one).AddComponent<UIButton>();
            settings.gameObject.AddComponent<MainMenuTelemetryButtonHook>().m_Type = MainMenuTelemetryButtonHook.eType.SETTINGS;
            Build.Set(settings, "m_FlowAction", "GO_TO_SETTINGS");
            UIButton store = Build.Sprite("Store", menu.transform, new Vector3(8f, 4.2f, 0f), "UI/Menu/store", Vector2.one).AddComponent<UIButton>();
            store.gameObject.AddComponent<MainMenuTelemetryButtonHook>().m_Type = MainMenuTelemetryButtonHook.eType.STORE;
            Build.Set(store, "m_FlowAction", "GO_TO_STORE");
            Build.Set(menu, "m_Settings", settings);
            Build.Set(menu, "m_Logo", Logo("Logo", menu.transform, new Vector3(0f, 3.9f, 0f), "logo_"));
            Build.Set(menu, "m_LogoText", Logo("LogoText", menu.transform, new Vector3(0f, 3.1f, -0.1f), "logo_text_"));
            // Loads the padlock path registered in RegisterMenu, so the lock is the plain Art
            // sprite "UI/Menu/padlock".
            menu.m_LockPrefab = (GameObject)Resources.Load("Prefabs/Menu/Padlock");
        }

        /// <summary>A sprite with one picture per language of the strings ("UI/Menu/logo_FR"), showing the player's.</summary>
        private static LocalizedSprite Logo(string name, Transform parent, Vector3 position, string baseName)
        {
            var logo = Build.Object<BudgeSprite>(name, parent, position);
            // atlas[i] is the picture for languages[i]; with baseName "logo_" and "FR" the path is
            // "UI/Menu/logo_FR".
            string[] languages = { "EN", "FR", "DE", "ES", "JA", "ZH", "ZH_HANT" };
            Sprite[] atlas = Array.ConvertAll(languages, language => Resources.Load<Sprite>("UI/Menu/" + baseName + language));
            Build.Set(logo, "m_SpriteAtlas", atlas);
            // atlas[0], the English picture, is what shows at build time.
            logo.GetComponent<SpriteRenderer>().sprite = atlas[0];
            var localized = logo.gameObject.AddComponent<LocalizedSprite>();
            localized.m_SpriteBaseName = baseName;
            return localized;
        }

        /// <summary>
        /// The voice-over window (sliding between its anchors) with its lip-synching character (an
        /// idle clip and a talking one), the touch blocker and the green screen.
        /// </summary>
        private static GameObject BuildPersistantObjects()
        {
            GameObject objects = Build.Object("PersistantObjects");
            var window = Build.Object<VOWindow>("VOWindow", objects.transform);
            // The window is placed at the closed anchor's position (y -6.5), not the opened one (y
            // -3.8).
            window.m_VOWindow = Art("Window", window.transform, new Vector3(6.5f, -6.5f, -3f), "UI/VOWindow/window");
            window.m_LipSynchingCharacter = Build.Object<BudgeAnimatedSprite>("Character", window.m_VOWindow.transform, new Vector3(0f, 0f, -0.1f));
            var clips = ScriptableObject.CreateInstance<BudgeSpriteAnimationData>();
            clips.AnimationClips.Add(SpriteClip("idle", "UI/VOWindow/character_idle"));
            clips.AnimationClips.Add(SpriteClip("talk", "UI/VOWindow/character_talk0", "UI/VOWindow/character_talk1", "UI/VOWindow/character_talk2"));
            Build.Set(window.m_LipSynchingCharacter, "m_AnimationData", clips);
            // The character first shows frame 0 of clip 0, the idle picture.
            window.m_LipSynchingCharacter.GetComponent<SpriteRenderer>().sprite = clips.AnimationClips[0].ClipFrames[0].SpriteAtlas[0];
            window.m_OpenedAnchor = Build.Object("Opened", window.transform, new Vector3(6.5f, -3.8f, -3f)).transform;
            window.m_ClosedAnchor = Build.Object("Closed", window.transform, new Vector3(6.5f, -6.5f, -3f)).transform;
            GameObject blocker = Build.Object("TouchBlocker", objects.transform);
            // The blocker's collider is 10 units high like the camera's view and 18 wide, and
            // carries a UIButton; it starts inactive.
            blocker.AddComponent<BoxCollider>().size = new Vector3(18f, 10f, 0.1f);
            blocker.AddComponent<UIButton>();
            blocker.SetActive(false);
            // The green screen sits at depth -5, in front of the window's -3, and starts inactive.
            Art("GreenScreen", objects.transform, new Vector3(0f, 0f, -5f), "UI/greenscreen").SetActive(false);
            return objects;
        }

        /// <summary>A looping sprite clip of blank frames, one per sprite path.</summary>
        private static BudgeSpriteAnimationClip SpriteClip(string name, params string[] frames)
        {
            var clip = new BudgeSpriteAnimationClip { m_Name = name, m_WrapMode = BudgeSpriteAnimationClip.eWrapMode.LOOP };
            // All frames share this one atlas and pick their picture by index; three paths give
            // frames with ids 0, 1 and 2.
            Sprite[] atlas = Array.ConvertAll(frames, Resources.Load<Sprite>);
            for (int i = 0; i < atlas.Length; i++)
            {
                clip.m_Frames.Add(new BudgeSpriteAnimationFrame { m_SpriteAtlas = atlas, m_SpriteId = i });
            }
            return clip;
        }

        /// <summary>The dog: its anchors (wish bubble, shadow, clothing, toys, crumbs), grooming dirt, following eyes and colliders.</summary>
        private static GameObject BuildDog()
        {
            var dog = Build.Object<Dog>("Dog");
            Transform t = dog.transform;
            // The anchors are placed relative to the dog's origin, with the wish bubble up and to
            // the right and the shadow below.
            dog.m_WishBubbleAnchor = Build.Object("WishBubbleAnchor", t, new Vector3(0.8f, 1.4f, -0.5f)).transform;
            dog.m_ShadowAnchor = Build.Object("ShadowAnchor", t, new Vector3(0f, -0.5f, 0.2f)).transform;
            dog.m_ShadowTransform = Art("Shadow", t, new Vector3(0f, -0.5f, 0.2f), "Dogs/shadow").transform;
            dog.m_ClothingAnchorContainer = Build.Object("Clothing", t);
            // One anchor per clothing value except NONE, all at the same spot, each with its
            // sprite from "Clothing/<value>".
            foreach (PuppyPalaceEnums.eClothing clothing in Enum.GetValues(typeof(PuppyPalaceEnums.eClothing)))
            {
                if (clothing == PuppyPalaceEnums.eClothing.NONE) continue;
                var anchor = Build.Object<DressUpClothingAnchor>(clothing.ToString(), dog.m_ClothingAnchorContainer.transform, new Vector3(0f, 0.3f, -0.1f));
                anchor.m_Clothing = clothing;
                Art("Art", anchor.transform, Vector3.zero, "Clothing/" + clothing);
            }
            dog.m_GroomingActivity = Build.Object<DogGroomingActivityController>("GroomingActivity", t);
            var dirt = Build.Object<DogGroomingActivityDirtController>("Dirt", dog.m_GroomingActivity.transform);
            // Both dirt patches use the same sprite, one on the head and one on the body, and
            // start hidden.
            dirt.m_DirtOnHead = Art("DirtOnHead", dirt.transform, new Vector3(0f, 0.3f, -0.1f), "Dogs/dirt");
            dirt.m_DirtOnBody = Art("DirtOnBody", dirt.transform, new Vector3(0f, -0.2f, -0.1f), "Dogs/dirt");
            dirt.m_DirtOnHead.SetActive(false);
            dirt.m_DirtOnBody.SetActive(false);
            dog.m_GroomingActivity.m_DogGroomingActivityDirt = dirt;
            dog.m_ToysActivity = Build.Object("ToysActivity", t);
            dog.m_ThrownedObjectAnchor = Build.Object("ThrownObjectAnchor", dog.m_ToysActivity.transform).transform;
            dog.m_BittingCrumbsAnchor = Build.Object("CrumbsAnchor", t).transform;
            dog.m_FollowingEyes = Build.Object<DogEyes>("FollowingEyes", t);
            // Both eyes get the same radius, 0.05.
            dog.m_FollowingEyes.m_LeftEyeRadius = dog.m_FollowingEyes.m_RightEyeRadius = 0.05f;
            // The whole-dog collider is 1.2 square; the part colliders below are 0.4 square and
            // all sit at the dog's origin.
            var dogCollider = Build.Object<BoxCollider>("DogCollider", t);
            dogCollider.size = new Vector3(1.2f, 1.2f, 0.1f);
            dog.m_DogCollider = dogCollider;
            dog.m_DogPartCollidersGameObject = Build.Object("PartColliders", t);
            // One collider child per eDogParts value, named after it and tagged with it in
            // m_DogPart.
            foreach (PuppyPalaceEnums.eDogParts part in Enum.GetValues(typeof(PuppyPalaceEnums.eDogParts)))
            {
                var partCollider = Build.Object<DogPartCollider>(part.ToString(), dog.m_DogPartCollidersGameObject.transform);
                partCollider.m_DogPart = part;
                partCollider.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.1f);
            }
            return dog.gameObject;
        }

        /// <summary>A puppy's parts and the clips its dog animations play.</summary>
        private static GameObject BuildSpriteController(string dog)
        {
            var controller = Build.Object<DogSpriteController>(dog);
            // The one-shot reactions are added first, so bark is the default clip;
            // playAutomatically is turned off on that Animation.
            Animated(controller.gameObject, "bark joy reaction bite lick", false).playAutomatically = false;
            // This second call returns the same Animation, so the looping idles join it and
            // playAutomatically stays off.
            Animated(controller.gameObject, "idle1 idle2 idle3 idle4 idle5 dance smile", true);
            controller.m_Body = Art("Body", controller.transform, Vector3.zero, "Dogs/" + dog + "/body");
            controller.m_Head = Art("Head", controller.transform, new Vector3(0f, 0.5f, -0.05f), "Dogs/" + dog + "/head");
            // The eyes and mouth are children of the head, so they move with it.
            controller.m_LeftEye = Art("LeftEye", controller.m_Head.transform, new Vector3(-0.15f, 0.05f, -0.05f), "Dogs/eye");
            controller.m_RightEye = Art("RightEye", controller.m_Head.transform, new Vector3(0.15f, 0.05f, -0.05f), "Dogs/eye");
            controller.m_Mouth = Build.Object("Mouth", controller.m_Head.transform, new Vector3(0f, -0.2f, -0.05f));
            return controller.gameObject;
        }

        /// <summary>The wish bubble, hidden, with the picture of the wish.</summary>
        private static GameObject BuildWishBubble()
        {
            var bubble = Build.Object<WishBubble>("WishBubble");
            bubble.m_Bubble = Art("Bubble", bubble.transform, Vector3.zero, "UI/WishBubble/bubble");
            // The icon is an empty SpriteRenderer placed just in front of the bubble.
            bubble.m_Icon = Build.Object<SpriteRenderer>("Icon", bubble.m_Bubble.transform, new Vector3(0f, 0f, -0.05f));
            return bubble.gameObject;
        }
    }
}
