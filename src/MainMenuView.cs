/*
 * Runs the home screen, where each value of eDog is paired with the DogButton at the same index.
 * UpdateDogs builds an awake Dog for each unlocked type, and a SleepingDog plus a padlock for each
 * locked one. OnNotify handles fired buttons and wish-bubble notices. Picking an unlocked dog
 * blocks further picks, barks, plays the dog's name VO in a stoppable coroutine, and then
 * navigates through GoToActivityWithDog, which maps the dog's activity to a flow action string.
 * Update rotates wish bubbles among awake dogs and plays a random prompt VO after a quiet stretch,
 * both frozen while focus is lost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelraTia.Extensions;
using TelraTia.MoreApps;
using TelraTia.PackDefinitionModule;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The main menu view controller.
/// </summary>
public class MainMenuView : View
{
    /// <summary>
    /// Seconds without a VO request before Update plays a random prompt. PlayVO resets the
    /// countdown to this value, so any VO postpones the prompt.
    /// </summary>
    private const float VO_PROMPT_DELAY = 15;
    /// <summary>
    /// PlayDogNameVO waits this long before the name VO and then GO_TO_ACTIVITY_DELAY more before
    /// navigating, 0.6 s in total, without waiting for the VO to finish.
    /// </summary>
    private const float DOG_NAME_VO_DELAY = 0.5f;
    private const float GO_TO_ACTIVITY_DELAY = 0.1f;
    /// <summary>
    /// Key shared by the more-apps button calls and by the interstitial shown after a payoff.
    /// </summary>
    private const string MORE_APPS_LOCATION = "MainMenu";


    /// <summary>
    /// Button i is assigned the i-th value returned by Enum.GetValues, so the list order must match
    /// the enum order.
    /// </summary>
    public List<DogButton> m_DogButtons = new List<DogButton>();
    /// <summary>
    /// Indexed by the integer value of eDog, not by button index. A type whose value is past the
    /// end gets a null cushion and therefore no padlock.
    /// </summary>
    public List<GameObject> m_DogCushions = new List<GameObject>();

    /// <summary>
    /// Instantiated only for a locked button that has no Lock yet.
    /// </summary>
    public GameObject m_LockPrefab;

    [SerializeField]
    private LocalizedSprite m_Logo;

    [SerializeField]
    private LocalizedSprite m_LogoText;

    [SerializeField]
    private UIButton m_Settings;

    /// <summary>
    /// Awake dogs for unlocked types, at most one per DogType because UpdateDogs checks before
    /// building. OnDestroy sets this list to null.
    /// </summary>
    private List<Dog> m_Dogs = new List<Dog>();
	/// <summary>
	/// Rebuilt by UpdateDogs. OnFocusGain destroys and clears the old ones first, so repeated focus
	/// gains do not stack sleeping dogs.
	/// </summary>
	private List<SleepingDog> m_SleepingDogs = new List<SleepingDog>();
    /// <summary>
    /// Set by ShowNextWishBubble. Only this dog's hidden-bubble notice clears m_IsShowingDogWish,
    /// which lets Update pick the next dog.
    /// </summary>
    private Dog m_LastWishingDog;
    private bool m_IsShowingDogWish = false;

    private float m_VOPromptTime = VO_PROMPT_DELAY;
    private DogData m_SelectedDogData;
    private StoppableCoroutine m_DogNameCoroutine = null;

    /// <summary>
    /// Once set, later button fires are ignored. Nothing in this class clears it.
    /// </summary>
    private bool m_IsLoadingGame = false;

    private bool m_HasPlayedAPuppy = false;

    /// <summary>
    /// Update picks one entry at random. UpdateRandomPromptVOSList adds the choose-puppy line after
    /// this one.
    /// </summary>
    List<string> m_RandomPromptVOs = new List<string>
    {
        "Menu/Menu_WishBubble" //make sure this stays first in the list, if there aren't any dogs played yet
    };

    /// <summary>
    /// True between OnFocusLost and OnFocusGain. It freezes both the wish-bubble rotation and the
    /// prompt countdown.
    /// </summary>
    private bool m_PauseVOPrompt;

    protected override void Start()
    {
        base.Start();

        // Loaded before UpdateRandomPromptVOSList because the prompt pool depends on it. The pool
        // is built only here, so a puppy picked later adds no prompt until the next Start.
        m_HasPlayedAPuppy = SaveManager.Instance.Load("SaveKeyHasPlayedAPuppy", false);

        UpdateRandomPromptVOSList();
    }

    private void Update()
    {
        // While paused the countdown does not advance, so paused time never counts toward a
        // prompt.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (!m_PauseVOPrompt)
        {
            // A new bubble is chosen only when none is showing. If no dog qualifies, the flag
            // stays false and the search repeats every frame.
            if (m_Dogs.Count > 0 && !m_IsShowingDogWish)
            {
                ShowNextWishBubble();
            }

            // The countdown drops by frame time. For example, after 15 s of frames with no VO
            // request it reaches zero, and one prompt from the pool plays unqueued.
            if (m_VOPromptTime > 0)
            {
                m_VOPromptTime -= Time.deltaTime;

                if (m_VOPromptTime <= 0)
                {
                    m_VOPromptTime = VO_PROMPT_DELAY;
                    PlayVO(m_RandomPromptVOs.ToArray(), false);
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Dogs are unregistered before being destroyed so they stop notifying this view. The lists
        // are then nulled, and UpdateDogs checks m_Dogs for null.
        if (m_Dogs != null)
        {
            foreach (Dog dog in m_Dogs)
            {
                if (dog != null)
                {
                    dog.UnregisterObserver(this);
                    Destroy(dog.gameObject);
                }
            }

            m_Dogs.Clear();
            m_Dogs = null;
        }
        if (m_SleepingDogs != null)
        {
            foreach (SleepingDog dog in m_SleepingDogs)
            {
                if (dog != null)
                {
                    Destroy(dog.gameObject);
                }
            }
            m_SleepingDogs.Clear();
            m_SleepingDogs = null;
        }

        if (m_DogButtons != null)
        {
            foreach (DogButton dogButton in m_DogButtons)
            {
                if (dogButton != null)
                {
                    dogButton.UnregisterObserver(this);
                }
            }
            m_DogButtons.Clear();
            m_DogButtons = null;
        }

        // Stopping the name coroutine keeps it from calling OnDogVOEnded and navigating after the
        // view is gone.
        if (m_DogNameCoroutine != null)
        {
            m_DogNameCoroutine.Stop();
            m_DogNameCoroutine = null;
        }

        m_LastWishingDog = null;
        m_SelectedDogData = null;
    }

    /// <summary>
    /// Travels to the requested activity.
    /// </summary>
    /// <param name="activityType">Eactivity type.</param>
    /// <param name="dogType">Dog type.</param>
    /// <param name="trayClosed">If set to <c>true</c> tray closed.</param>
    /// <param name="reloadView">If set to <c>true</c> reload view.</param>
    public static void GoToActivityWithDog(PuppyPalaceEnums.eActivity? activityType, PuppyPalaceEnums.eDog dogType, bool trayClosed, bool reloadView)
    {
        // When this returns true, no flow action is triggered.
        if (GenericFunctions.IsLockableItemTriggeringAction(dogType.ToString()))
        {
            return;
        }

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        // Stays GO_TO_GROOMING when activityType is null or not matched below. For example, PHOTOS
        // with reloadView true gives GO_TO_PHOTOS_RELOAD.
        string activity = "GO_TO_GROOMING";
        if (activityType.HasValue)
        {
            switch (activityType.Value)
            {
                case PuppyPalaceEnums.eActivity.GROOMING:
                    if (reloadView)
                    {
                        activity = "GO_TO_GROOMING_RELOAD";
                    }
                    else
                    {
                        activity = "GO_TO_GROOMING";
                    }

                    break;
                case PuppyPalaceEnums.eActivity.PHOTOS:
                    if (reloadView)
                    {
                        activity = "GO_TO_PHOTOS_RELOAD";
                    }
                    else
                    {
                        activity = "GO_TO_PHOTOS";
                    }
                    break;
                case PuppyPalaceEnums.eActivity.TOYS:
                    if (reloadView)
                    {
                        activity = "GO_TO_TOYS_RELOAD";
                    }
                    else
                    {
                        activity = "GO_TO_TOYS";
                    }
                    break;
                case PuppyPalaceEnums.eActivity.FOOD:
                    if (reloadView)
                    {
                        activity = "GO_TO_FOOD_RELOAD";
                    }
                    else
                    {
                        activity = "GO_TO_FOOD";
                    }
                    break;
                case PuppyPalaceEnums.eActivity.DRESS_UP:
                    if (reloadView)
                    {
                        activity = "GO_TO_DRESS_UP_RELOAD";
                    }
                    else
                    {
                        activity = "GO_TO_DRESS_UP";
                    }
                    break;
            }
        }

        // Both keys are always present in the parameters, and the target scene loads additively.
        parameters.Add("TRAY_CLOSED", trayClosed);
        parameters.Add("DOG_TYPE", dogType);

        FlowManager.Instance.TriggerAction(activity, parameters, null, LoadSceneMode.Additive);
    }

    public override void OnViewLoaded(Dictionary<string, object> parameters)
    {
        base.OnViewLoaded(parameters);

        // The flag is set before PlayBackgroundMusic is called.
        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
        // Happiness is unpaused for all dogs before UpdateDogs, which then re-pauses it for each
        // locked type.
        PersistantObjetManager.Instance.UnloadGame();
		PersistantObjetManager.Instance.HappinessManager.PauseAllDogHappiness(false);
        UpdateDogs();
        // Keeps the shared VO window hidden while the menu is shown.
        PersistantObjetManager.Instance.VOWindow.ForceHide = true;
    }

    /// <summary>
    /// Called when the view has opened.
    /// </summary>
    protected override void OnViewOpened()
    {
        base.OnViewOpened();

        // A missing key leaves an empty string, which matches none of the branches below.
        string from = string.Empty;
        string action = string.Empty;
        if (m_Parameters.ContainsKey("FROM"))
        {
            from = (string)m_Parameters["FROM"];
        }
        if (m_Parameters.ContainsKey("ACTION"))
        {
            action = (string)m_Parameters["ACTION"];
        }

        // Launch paths play the title VO as queued and forced, then show the Launch interstitial.
        if (from == "NATIVE_MOVIE_PLAYER" || from == "INTRO" || from == "ADVERTISEMENT_WARNING")
        {
            PlayVO("Menu/Menu_GameTitle", true, true);
            AdvertisementHelper.ShowInterstitial("Launch");
        }
        else if (from == "PAYOFF")
        {
            // Increments the persisted count, for example from 4 to 5. The more-apps interstitial
            // is shown only when TriggerPopup returns false.
            int curCount = SaveManager.Instance.Load("LEVELCOMPLETE_COUNT", 0);
            SaveManager.Instance.Save("LEVELCOMPLETE_COUNT", (curCount+1));
            if (!SingletonComponent<RateThisAppManager>.Instance.TriggerPopup())
            {
                AdvertisementHelper.ShowInterstitial(MainMenuView.MORE_APPS_LOCATION);
            }
        }
        else if (from == "GROOMING" || from == "TOYS" || from == "DRESS_UP" || from == "FOOD" || from == "PHOTOS")
        {
            AdvertisementHelper.ShowInterstitial("HomeButton");
        }
        // Shown on every open, whatever the value of FROM.
        MoreAppsManager.Instance.ShowMoreAppsButton(MainMenuView.MORE_APPS_LOCATION, "Prefabs/MoreApps/MainMenu_MoreAppsButton");
        PersistantObjetManager.Instance.EnableTouchBlocker(false, -95f);
        PersistantObjetManager.Instance.HideGreenScreen();
    }

    public override void CloseView(Dictionary<string, object> parameters)
    {
        // Hidden immediately before the base close runs.
        MoreAppsManager.Instance.HideMoreAppsButtonImmediately(true);
        base.CloseView(parameters);
    }

    protected override void OnFocusLost()
    {
        base.OnFocusLost();

        MoreAppsManager.Instance.HideMoreAppsButton();
        // Stops the prompt countdown and wish rotation, and silences any VO in progress.
        m_PauseVOPrompt = true;
        PersistantObjetManager.Instance.VOWindow.ForceHide = true;
        PersistantObjetManager.Instance.VOWindow.StopVO(true);
    }

    protected override void OnFocusGain()
    {
        base.OnFocusGain();
        // Re-enabled because OnNotify hides Settings when a dog is picked.
        m_Settings.SetActive(true);
        // Old sleeping dogs are destroyed so UpdateDogs can rebuild them for the types still
        // locked. Awake dogs are kept, and UpdateDogs skips types already in m_Dogs.
        if (m_SleepingDogs != null)
        {
            foreach (SleepingDog dog in m_SleepingDogs)
            {
                if (dog != null)
                {
                    Destroy(dog.gameObject);
                }
            }
            m_SleepingDogs.Clear();
        }
        UpdateDogs();
        m_PauseVOPrompt = false;
        // The logos are re-localized each time focus returns.
        if (m_Logo != null)
        {
            m_Logo.Localize();
        }
        if (m_LogoText != null)
        {
            m_LogoText.Localize();
        }
        GenericFunctions.CanPlayBackgroundMusic = true;
        GenericFunctions.PlayBackgroundMusic();
        MoreAppsManager.Instance.ShowMoreAppsButton(MainMenuView.MORE_APPS_LOCATION, "Prefabs/MoreApps/MainMenu_MoreAppsButton");
        PersistantObjetManager.Instance.EnableTouchBlocker(false, -95f);
    }

    public override void OnNotify(ISubject subject, object args)
    {
        // Only the ButtonFire state of a DogButton counts, and only while no game is loading.
        if (subject is DogButton && args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire && !m_IsLoadingGame)
        {
            DogButton dogButton = subject as DogButton;

            // Kept in a field so that OnDogVOEnded, called later from the coroutine, knows which
            // dog to take.
            m_SelectedDogData = DogManager.Instance.GetDogData(dogButton.DogType);

            // The unlocked path sets the loading flag, hides Settings, barks, and plays the name
            // VO before navigating.
            if (LockableItem.IsItemUnlocked(m_SelectedDogData.DogType.ToString()))
            {
                m_IsLoadingGame = true;

                m_Settings.SetActive(false);
                if (dogButton.Dog != null)
                {
                    Dog dogComponent = dogButton.Dog.GetComponentInChildren<Dog>();
                    if (dogComponent != null)
                    {
                        dogComponent.Bark(true);
                    }
                }

                // Stays empty for a type not listed here, and that empty path is still passed to
                // the coroutine.
                string voPath = string.Empty;
                switch (m_SelectedDogData.DogType)
                {
                    case PuppyPalaceEnums.eDog.PUPCAKE:
                        voPath = "Menu/Menu_Pupcake";
                        break;
                    case PuppyPalaceEnums.eDog.SCOUTY:
                        voPath = "Menu/Menu_Scouty";
                        break;
                    case PuppyPalaceEnums.eDog.CINNAPUP:
                        voPath = "Menu/Menu_Cinnapup";
                        break;
                    case PuppyPalaceEnums.eDog.PITTERPATCH:
                        voPath = "Menu/Menu_Pitterpatch";
                        break;
                    case PuppyPalaceEnums.eDog.HENNA:
                        voPath = "Menu/Menu_Henna";
                        break;
                    case PuppyPalaceEnums.eDog.MARMALADE:
                        voPath = "Menu/Menu_Marmalade";
                        break;
                    case PuppyPalaceEnums.eDog.CHIFFON:
                        voPath = "Menu/Menu_Chiffon";
                        break;
                    case PuppyPalaceEnums.eDog.TOM_TOM:
                        voPath = "Menu/Menu_TomTom";
                        break;
                }

                // Any earlier name coroutine is stopped before its reference is replaced.
                if (m_DogNameCoroutine != null)
                {
                    m_DogNameCoroutine.Stop();
                }
                m_DogNameCoroutine = this.StartStoppableCoroutine(PlayDogNameVO(voPath));
            }
            else
            {
                // A locked dog goes straight to OnDogVOEnded, without setting the loading flag or
                // playing a VO.
                OnDogVOEnded();
            }
        }
        else if (subject is Dog && args is WishBubble)
        {
            Dog dog = subject as Dog;
            WishBubble wishBubble = args as WishBubble;

            // Notices from other dogs, or about a bubble that is still displayed, are ignored.
            if (dog == m_LastWishingDog)
            {
                if (wishBubble.IsDisplayed == false)
                {
                    m_IsShowingDogWish = false;
                }
            }
        }
    }

    private void AddLockToCushion(GameObject padLock, DogButton dogButton)
    {
        GameObject cushion = dogButton.Cushion;
        padLock.transform.parent = cushion.transform;
        // The padlock is reparented first, then placed on the cushion's right edge. x is the
        // cushion renderer's x plus half the cushion width minus half the lock width. For example,
        // a cushion at 0 with width 4 and a lock of width 1 gives 1.5, with z 2 units below the
        // cushion's.
        Vector3 lockDimensions = padLock.GetComponent<Renderer>().bounds.size / 2;

        Renderer cushionRenderer = cushion.GetComponentInChildren<Renderer>();
        Vector3 cushionHalfWidthExtents = cushionRenderer.bounds.size / 2;
        Vector3 lockPosition = new Vector3(cushionRenderer.transform.localPosition.x + cushionHalfWidthExtents.x - lockDimensions.x,
        cushionRenderer.transform.localPosition.y,
        cushionRenderer.transform.localPosition.z - 2);

        padLock.transform.localPosition = lockPosition;
        padLock.transform.localScale = Vector3.one;
        // The cushion's layer is copied so the padlock is drawn with it.
        padLock.layer = cushion.layer;

        // Stored on the button so UpdateDogs adds no second padlock and UnlockDog can destroy this
        // one.
        dogButton.Lock = padLock;
    }

    private void ShowNextWishBubble()
    {
        List<Dog> dogsWithWishes = new List<Dog>();

        foreach (Dog dog in m_Dogs)
        {
            // The last wishing dog is skipped so the same dog does not show a bubble twice in a
            // row.
            if (dog != m_LastWishingDog)
            {
                float wishBubbleTimeOnScreen = ConfigurationManager.Instance.GetFloatValue("Action_WishBubbleTimeOnScreen", 3f);
                DogData dogData = DogManager.Instance.GetDogData(dog.DogType);
                if (dogData != null)
                {
                    // A dog qualifies only if it has a wish and its CurrentWishTimeout is at least
                    // the on-screen time. For example, with the default of 3, a timeout of 2.5 is
                    // skipped.
                    if (dogData.HappinessData.WishActivity.HasValue && dogData.HappinessData.CurrentWishTimeout >= wishBubbleTimeOnScreen)
                    {
                        dogsWithWishes.Add(dog);
                    }
                }
            }
        }

        if (dogsWithWishes.Count > 0)
        {
            // Range with int arguments excludes the maximum, so the index runs from 0 to Count
            // minus 1.
            m_LastWishingDog = dogsWithWishes[UnityEngine.Random.Range(0, dogsWithWishes.Count)];
            m_IsShowingDogWish = true;
            m_LastWishingDog.DisplayWishBubble(m_Dogs.Count == 1);
        }
        else
        {
            // Clearing the last wishing dog lets it qualify again on the next frame, for example
            // when it is the only awake dog.
            m_LastWishingDog = null;
            m_IsShowingDogWish = false;
        }
    }

    private void PlayVO(string[] randomVOPaths, bool isQueued = true, bool isForced = false, VOWindow.OnQueuedVOEnded queuedVOEndedDelegate = null)
    {
        // An empty array plays nothing.
        if (randomVOPaths.Length > 0)
        {
            PlayVO(randomVOPaths[UnityEngine.Random.Range(0, randomVOPaths.Length)], isQueued, isForced, queuedVOEndedDelegate);
        }
    }

    private IEnumerator PlayDogNameVO(string voPath)
    {
        yield return new WaitForSeconds(DOG_NAME_VO_DELAY);

        PlayVO(voPath, false, true);

        // Navigation follows shortly after the name VO starts.
        yield return new WaitForSeconds(GO_TO_ACTIVITY_DELAY);

        OnDogVOEnded();
    }

    /// <summary>
    /// Playes the VO.
    /// </summary>
    /// <param name="voPath">Vo path.</param>
    /// <param name="isQueued">If set to <c>true</c> is queued.</param>
    /// <param name="isForced">If set to <c>true</c> is forced.</param>
    /// <param name="queuedVOEndedDelegate">Queued VO ended delegate.</param>
    private void PlayVO(string voPath, bool isQueued = true, bool isForced = false, VOWindow.OnQueuedVOEnded queuedVOEndedDelegate = null)
    {
        PersistantObjetManager.Instance.VOWindow.PlayVO(voPath, isQueued, isForced, queuedVOEndedDelegate: queuedVOEndedDelegate);
        // Every VO request made through this class restarts the prompt countdown.
        m_VOPromptTime = VO_PROMPT_DELAY;
    }

    private void OnDogVOEnded()
    {
        // Does nothing when no dog data is selected. When ActivityData is null, null is passed,
        // which GoToActivityWithDog turns into GO_TO_GROOMING.
        if (m_SelectedDogData != null)
        {
            SetHasPlayedAPuppy();
            GoToActivityWithDog(m_SelectedDogData.ActivityData == null ? (PuppyPalaceEnums.eActivity?)null : m_SelectedDogData.ActivityData.ActivityType, m_SelectedDogData.DogType, false, false);
        }
    }

    /// <summary>
    /// Sets that the player has played at least one puppy.
    /// </summary>
    private void SetHasPlayedAPuppy()
    {
        // Saves only on the first change from false to true.
        if (!m_HasPlayedAPuppy)
        {
            m_HasPlayedAPuppy = true;
            SaveManager.Instance.Save("SaveKeyHasPlayedAPuppy", m_HasPlayedAPuppy);
        }
    }

    /// <summary>
    /// Updates the random prompt VOSs list.
    /// </summary>
    private void UpdateRandomPromptVOSList()
    {
        if (m_HasPlayedAPuppy)
        {
            // Grows the pool to two entries, after the wish-bubble prompt.
            m_RandomPromptVOs.Add("Menu/Menu_ChoosePuppy");
        }
    }

    private void UpdateDogs()
    {
        Array puppies = Enum.GetValues(typeof(PuppyPalaceEnums.eDog));
        // The loop stops at the shorter of the enum and the button list, so enum values beyond the
        // button count get no button.
        for (int i = 0; i < puppies.Length && i < m_DogButtons.Count; i++)
        {
            PuppyPalaceEnums.eDog dogType = (PuppyPalaceEnums.eDog)puppies.GetValue(i);
            GameObject padLockInstance = null;

            m_DogButtons[i].DogType = dogType;
            m_DogButtons[i].Cushion = m_DogCushions.Count <= (int)dogType ? null : m_DogCushions[(int)dogType];

            // A new SleepingDog is built on every call for each locked type. Callers clear the old
            // ones where needed.
            if (LockableItem.IsItemUnlocked(dogType.ToString()) == false)
            {
                SleepingDog dog = DogBuilder.BuildSleepingDog(dogType);
                dog.transform.parent = m_DogButtons[i].transform;
                dog.transform.localPosition = Vector3.zero;
                dog.transform.localEulerAngles = Vector3.zero;
                dog.RegisterObserver(this);
                m_DogButtons[i].Dog = dog.gameObject;
                m_SleepingDogs.Add(dog);
                             
                // A padlock is created only when the button has none and both the prefab and the
                // cushion exist.
                if (m_DogButtons[i].Lock == null)
                {
                    if (m_LockPrefab != null)
                    {
                        padLockInstance = Instantiate(m_LockPrefab) as GameObject;
                    }

                    if (padLockInstance != null && m_DogButtons[i].Cushion != null)
                    {
                        AddLockToCushion(padLockInstance, m_DogButtons[i]);
                    }
                }

                PersistantObjetManager.Instance.HappinessManager.PauseDogHappiness(DogManager.Instance.GetDogData(dogType), true);
            }
            else
            {
                // An awake dog is built only once per type. Any padlock left from the locked state
                // is destroyed.
                if (m_Dogs != null && m_Dogs.FindIndex(item => item.DogType == dogType) == -1)
                {
                    Dog dog = DogBuilder.BuildDog(dogType, false, true);
                    dog.transform.parent = m_DogButtons[i].transform;
                    dog.transform.localPosition = Vector3.zero;
                    dog.transform.localEulerAngles = Vector3.zero;
                    dog.RegisterObserver(this);
                    m_DogButtons[i].Dog = dog.gameObject;
                    m_Dogs.Add(dog);

                    if (m_DogButtons[i].Lock != null)
                    {
                        Destroy(m_DogButtons[i].Lock);
                    }
                }
            }

        }
    }

    /// <summary>
    /// Watches the video.
    /// </summary>
    public void WatchVideoToUnlockDogs()
    {
        // UnlockDog first clears padlocks and sleeping dogs for types already reported unlocked.
        // UpdateDogs then builds awake dogs and rebuilds sleeping dogs for the types still locked.
        UnlockDog();
        UpdateDogs();
    }

    private void UnlockDog()
    {
        Array puppies = Enum.GetValues(typeof(PuppyPalaceEnums.eDog));
        int length = puppies.Length;
        int buttonCount = m_DogButtons.Count;

        for(int i = 0; i < length && i < buttonCount; i++)
        {       
            // Finding any one unlocked type destroys every sleeping dog, not only that type's. The
            // following UpdateDogs call recreates the ones still needed.
            if (LockableItem.IsItemUnlocked(((PuppyPalaceEnums.eDog)puppies.GetValue(i)).ToString()))
            {
                if (m_DogButtons[i].Lock != null)
                {
                    Destroy(m_DogButtons[i].Lock);
                }
                if (m_SleepingDogs != null)
                {
                    foreach (SleepingDog dog in m_SleepingDogs)
                    {
                        if (dog != null)
                        {
                            Destroy(dog.gameObject);
                        }
                    }
                    m_SleepingDogs.Clear();
                }
            }
        }
    }

    public override bool OnTriggerAction(string action, Dictionary<string, object> parameters)
    {
        // Returns true for every action.
        return true;
    }
}
