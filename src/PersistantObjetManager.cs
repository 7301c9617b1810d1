using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The objects that live across the views: the voice-over window, the touch blocker and green
/// screen (prefab "Prefabs/PersistantObjects"), the happiness manager, the dog being played with
/// and the game navigation tray (prefab "Prefabs/GameNavigation/GameTrayUI"). When the current
/// dog's meter is full and no voice-over is left, it opens the payoff; going to the background
/// pauses the game.
/// </summary>
public class PersistantObjetManager : SingletonComponent<PersistantObjetManager>
{
	private const string PERSISTANT_OBJECTS_PREFAB = "Prefabs/PersistantObjects";
	private const string GAME_TRAY_UI_PREFAB = "Prefabs/GameNavigation/GameTrayUI";
	private const string PAYOFF_ACTION = "GO_TO_PAYOFF";

	private VOWindow m_VOWindow;
	private GameObject m_TouchBlocker;
	private GameObject m_GreenScreen;
	private HappinessManager m_HappinessManager;
	private Dog m_CurrentDog;
	private GameTrayUI m_GameTrayUI;
	private bool m_IsHappinessMeterPaused;
	private bool m_IsPayoffTriggered;

	public VOWindow VOWindow
	{
		get { return m_VOWindow; }
	}

	public HappinessManager HappinessManager
	{
		get { return m_HappinessManager; }
	}

	public Dog CurrentDog
	{
		get { return m_CurrentDog; }
	}

	/// <summary>
	/// The tray of the game navigation, null until an activity loads it.
	/// </summary>
	public GameTrayUI GameTrayUI
	{
		get { return m_GameTrayUI; }
	}

	protected override void Initialize()
	{
		base.Initialize();
		GameObject objects = Instantiate((GameObject)Resources.Load(PERSISTANT_OBJECTS_PREFAB), transform);
		m_VOWindow = objects.GetComponentInChildren<VOWindow>(true);
		m_TouchBlocker = objects.transform.Find("TouchBlocker").gameObject;
		m_GreenScreen = objects.transform.Find("GreenScreen").gameObject;
		m_HappinessManager = gameObject.AddComponent<HappinessManager>();
	}

	private void Update()
	{
		if (PauseManager.Instance.IsPaused || m_CurrentDog == null || !m_VOWindow.IsNothingQueuedOrPlaying)
		{
			return;
		}
		if (m_IsHappinessMeterPaused)
		{
			PauseHappinessMeter(false);
		}
		HappinessData happinessData = DogManager.Instance.GetDogData(m_CurrentDog.DogType).HappinessData;
		if (happinessData.IsHappinessMeterFull && !m_IsPayoffTriggered)
		{
			m_IsPayoffTriggered = true;
			happinessData.ResetHappiness();
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["DOG_TYPE"] = m_CurrentDog.DogType;
			FlowManager.Instance.TriggerAction(PAYOFF_ACTION, parameters, null, LoadSceneMode.Additive);
		}
	}

	/// <summary>
	/// The app goes to the background (true) or comes back: the game pauses and resumes with it.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		PauseManager.Instance.OnApplicationPause(paused);
	}

	/// <summary>
	/// Builds the big dog of that type, which becomes the current dog in place of the last one.
	/// </summary>
	public void LoadDog(PuppyPalaceEnums.eDog dogType)
	{
		DestroyCurrentDog();
		m_CurrentDog = DogBuilder.BuildDog(dogType, true);
		m_CurrentDog.transform.parent = transform;
	}

	/// <summary>
	/// Leaves the game for the menu or the payoff: the dog goes and the tray hides.
	/// </summary>
	public void UnloadGame()
	{
		DestroyCurrentDog();
		if (m_GameTrayUI != null)
		{
			m_GameTrayUI.gameObject.SetActive(false);
		}
		m_IsPayoffTriggered = false;
		m_IsHappinessMeterPaused = false;
	}

	/// <summary>
	/// Shows the navigation tray with the items of the scroll data prefab, for the activity view.
	/// </summary>
	public void LoadGameNavigationUI(ActivityView view, string scrollDataPrefabPath, bool trayClosed)
	{
		if (m_GameTrayUI == null)
		{
			m_GameTrayUI = Instantiate((GameObject)Resources.Load(GAME_TRAY_UI_PREFAB), transform).GetComponent<GameTrayUI>();
		}
		m_GameTrayUI.gameObject.SetActive(true);
		m_GameTrayUI.Load(view, scrollDataPrefabPath, trayClosed);
	}

	public void PulseTrayItem(string itemId)
	{
		m_GameTrayUI.PulseItem(itemId);
	}

	public void StopPulsingTrayItems()
	{
		m_GameTrayUI.PulseItem(null);
	}

	public void SetTrayTopItem(string itemId)
	{
		m_GameTrayUI.SetTopItem(itemId);
	}

	public void OpenTray()
	{
		m_GameTrayUI.SetOpened(true);
	}

	public void CloseTray()
	{
		m_GameTrayUI.SetOpened(false);
	}

	public void ToggleTray()
	{
		m_GameTrayUI.SetOpened(!m_GameTrayUI.IsOpened);
	}

	/// <summary>
	/// The blocker takes every touch while enabled; z puts it in front of what it blocks.
	/// </summary>
	public void EnableTouchBlocker(bool isEnabled, float z)
	{
		m_TouchBlocker.SetActive(isEnabled);
		m_TouchBlocker.transform.localPosition = new Vector3(0f, 0f, z);
	}

	public void HideGreenScreen()
	{
		m_GreenScreen.SetActive(false);
	}

	public void FadeOutGreenScreen()
	{
		m_GreenScreen.SetActive(false);
	}

	/// <summary>
	/// Paused while a granted wish is celebrated: the dog's happiness holds and tapping it shows
	/// no bubble. It resumes once the voice-overs are over.
	/// </summary>
	public void PauseHappinessMeter(bool isPaused)
	{
		m_IsHappinessMeterPaused = isPaused;
		if (m_CurrentDog != null)
		{
			DogManager.Instance.GetDogData(m_CurrentDog.DogType).HappinessData.IsHappinessFullyPaused = isPaused;
		}
	}

	public bool IsHappinessMeterPaused()
	{
		return m_IsHappinessMeterPaused;
	}

	private void DestroyCurrentDog()
	{
		if (m_CurrentDog != null)
		{
			Destroy(m_CurrentDog.gameObject);
			m_CurrentDog = null;
		}
	}
}
