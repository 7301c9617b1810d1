/*
 * Shows the end-of-minigame reward screen for one dog, then returns to the main menu. OnViewLoaded
 * stops music, force-hides the VO window, unloads the game, reads DOG_TYPE and swaps the character
 * sprite; OnViewOpened plays the sound effect and fades out the green screen. Update then runs two
 * countdowns: after VO_DELAY seconds it plays that dog's voice line, and after PAYOFF_DURATION it
 * leaves only once the VO has fired, the hearts animation has stopped and the VO window is idle.
 * m_DogType must be set before the VO delay expires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PayoffView : View
{
	#region Constants

	private const string CHARACTER_SPRITE_NAME_CHIFFON = "payoff_screen_chiffon";
	private const string CHARACTER_SPRITE_NAME_CINNAPUP = "payoff_screen_cinnapup";
	private const string CHARACTER_SPRITE_NAME_HENNA = "payoff_screen_henna";
	private const string CHARACTER_SPRITE_NAME_MARMALADE = "payoff_screen_marmelade";
	private const string CHARACTER_SPRITE_NAME_PITTERPATCH = "payoff_screen_pitterpatch";
	private const string CHARACTER_SPRITE_NAME_PUPCAKE = "payoff_screen_pupcake";
	private const string CHARACTER_SPRITE_NAME_SCOUTY = "payoff_screen_scouty";
	private const string CHARACTER_SPRITE_NAME_TOM_TOM = "payoff_screen_tomtom";
	private const float PAYOFF_DURATION = 5.0f;
	private const float VO_DELAY = 2.0f;

	#endregion
	#region Inspector

	public BudgeSprite m_Character;
	public Animation m_Hearts;
	public AudioClip m_SFX;

	#endregion
	#region Non-Inspector

	private PuppyPalaceEnums.eDog m_DogType;
	/// <summary>
	/// Both timers count down in seconds from their constants in Update, so the VO (2s) always
	/// fires before the payoff (5s) can end.
	/// </summary>
	private float m_PayoffTime = PAYOFF_DURATION;
	private float m_VODelayTime = VO_DELAY;

	#endregion
	#region MonoBehaviour Functions

	private void Update()
	{
		// Returning early freezes both countdowns while the game is paused.
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}

		// Once the exit action fires, m_PayoffTime stays at or below zero, so this block and the
		// menu transition run only once.
		if (m_PayoffTime > 0)
		{
			m_PayoffTime -= Time.deltaTime;

			if (m_VODelayTime > 0)
			{
				m_VODelayTime -= Time.deltaTime;

				// This fires on the single frame the delay crosses zero, for example 0.01 - 0.016
				// = -0.006; after that m_VODelayTime > 0 is false, so PlayVO is not called again.
				if (m_VODelayTime <= 0)
				{
					PlayVO();
				}
			}

			// Resetting to Mathf.Epsilon keeps the outer check true, so the next frame subtracts
			// deltaTime and tests these exit conditions again, polling each frame until the hearts
			// and VO finish.
			if (m_PayoffTime <= 0
				&& (m_VODelayTime > 0 
					|| (m_Hearts != null && m_Hearts.isPlaying) 
					|| !PersistantObjetManager.Instance.VOWindow.IsNothingQueuedOrPlaying))
			{
				//We have to wait until hearts animation is done
				m_PayoffTime = Mathf.Epsilon;
			}
			else if (m_PayoffTime <= 0 
					&& m_VODelayTime <= 0
					&& (m_Hearts == null || !m_Hearts.isPlaying)
					&& PersistantObjetManager.Instance.VOWindow.IsNothingQueuedOrPlaying)
			{
				FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU", null, null, LoadSceneMode.Additive);
				print("<color=red>CloseBigBanner</color>");
				CytarenSdk.Instance.CloseBigNative();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_Character = null;
		m_Hearts = null;
		m_SFX = null;
	}

	#endregion
	#region View Functions

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		//Turn off any BGM that was playing, the minigame that the kid just finished
		AudioManager.Instance.StopMusic();

		//Disable the VOWindow..We don't want to hear song lyrics until we go back to Main Menu
		PersistantObjetManager.Instance.VOWindow.ForceHide = true;
		//Unload Game
		PersistantObjetManager.Instance.UnloadGame();

		//Which dog depending on which minigame we came from
		if (parameters.ContainsKey("DOG_TYPE"))
		{
			// If DOG_TYPE is absent, m_DogType keeps its field default; a boxed value of another
			// type makes this cast throw.
			m_DogType = (PuppyPalaceEnums.eDog)parameters["DOG_TYPE"];
		}

		SwapCharacter();
	}

	protected override void OnViewOpened()
	{
		base.OnViewOpened();
		AudioManager.Instance.PlaySFX(m_SFX);
		PersistantObjetManager.Instance.FadeOutGreenScreen();
		PersistantObjetManager.Instance.EnableTouchBlocker(false, -400f);
	}

	#endregion
	#region Private

	//Play VO depending on which mini game we came from
	private void PlayVO()
	{
		string pathToVO = string.Empty;
		switch (m_DogType)
		{
			case PuppyPalaceEnums.eDog.PUPCAKE:
				pathToVO = "Happiness/Happiness/Happiness_Full_Pupcake";
				break;
			case PuppyPalaceEnums.eDog.SCOUTY:
				pathToVO = "Happiness/Happiness/Happiness_Full_Scouty";
				break;
			case PuppyPalaceEnums.eDog.CINNAPUP:
				pathToVO = "Happiness/Happiness/Happiness_Full_Cinnapup";
				break;
			case PuppyPalaceEnums.eDog.PITTERPATCH:
				pathToVO = "Happiness/Happiness/Happiness_Full_Pitterpatch";
				break;
			case PuppyPalaceEnums.eDog.HENNA:
				pathToVO = "Happiness/Happiness/Happiness_Full_Henna";
				break;
			case PuppyPalaceEnums.eDog.MARMALADE:
				pathToVO = "Happiness/Happiness/Happiness_Full_Marmalade";
				break;
			case PuppyPalaceEnums.eDog.CHIFFON:
				pathToVO = "Happiness/Happiness/Happiness_Full_Chiffon";
				break;
			case PuppyPalaceEnums.eDog.TOM_TOM:
				pathToVO = "Happiness/Happiness/Happiness_Full_TomTom";
				break;
		}

		// A dog with no matching case leaves the path empty, and no VO is queued.
		if (!string.IsNullOrEmpty(pathToVO))
		{
			PersistantObjetManager.Instance.VOWindow.PlayVO(pathToVO, false, true, false, null);
		}
	}

	//SwapCharacter depending on which mini game we came from
	private void SwapCharacter()
	{
		string spriteNameAnimation = string.Empty;
		switch (m_DogType)
		{
			case PuppyPalaceEnums.eDog.PUPCAKE:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_PUPCAKE;
				break;
			case PuppyPalaceEnums.eDog.SCOUTY:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_SCOUTY;
				break;
			case PuppyPalaceEnums.eDog.CINNAPUP:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_CINNAPUP;
				break;
			case PuppyPalaceEnums.eDog.PITTERPATCH:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_PITTERPATCH;
				break;
			case PuppyPalaceEnums.eDog.HENNA:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_HENNA;
				break;
			case PuppyPalaceEnums.eDog.MARMALADE:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_MARMALADE;
				break;
			case PuppyPalaceEnums.eDog.CHIFFON:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_CHIFFON;
				break;
			case PuppyPalaceEnums.eDog.TOM_TOM:
				spriteNameAnimation = CHARACTER_SPRITE_NAME_TOM_TOM;
				break;
		}

		if (!string.IsNullOrEmpty(spriteNameAnimation))
		{
			// m_Character must be assigned in the inspector, or this call throws for every matched
			// dog.
			m_Character.SwitchSprite(spriteNameAnimation);
		}
	}

	#endregion
}
