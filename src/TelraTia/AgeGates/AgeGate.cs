using System;
using System.Text;
using TelraTia.AgeGates.Challenges;
using TelraTia.AgeGates.Configurations;
using TelraTia.AgeGates.Initialization;
using TelraTia.AgeGates.Telemetry;
using TelraTia.AgeGates.UI;
using UnityEngine;

namespace TelraTia.AgeGates
{
	public class AgeGate : MonoBehaviour
	{
		private static class LocalizationKeys
		{
			public const string FAILURE = "AGEGATE_FAIL";
			public const string RETRY = "AGEGATE_TRY";
			public const string SUCCESS = "AGEGATE_VALID";
		}

		public enum eChallengeType
		{
			DEFAULT,
			AGE,
			BIRTH_YEAR,
			MULTIPLICATION,
			SEQUENCE,
			SHAPE
		}

		public enum eResult
		{
			SUCCESS,
			FAILED,
			CANCELLED
		}

		public const string BIRTHYEAR_SAVE_KEY = "BIRTHYEAR";
		public const string UNDERAGE_SAVE_KEY = "UNDERAGE";
		
		private const eChallengeType DEFAULT_CHALLENGE_TYPE = eChallengeType.SEQUENCE;

		[SerializeField]
		private IAgeGateLabels m_Labels;
		[SerializeField]
		private bool m_SaveBirthYear;

		[SerializeField]
		private AgeGateViewUI m_AgeGateViewUI;
		[SerializeField]
		protected IAgeGateKeypad m_Keypad;
		[SerializeField]
		protected AgeGateEventSystemInitializer m_EventSystemInitializer;


		protected AgeGateChallenge m_Challenge;
		protected AgeGateConfiguration m_Configuration;

		private event Action<eResult> m_ResultReceived;

		public event Action<eResult> ResultReceived
		{
			add { this.m_ResultReceived += value; }
			remove { this.m_ResultReceived -= value; }
		}

		[SerializeField]
		private eChallengeType m_ChallengeType = eChallengeType.SEQUENCE;

		[SerializeField]
		private float m_MessageDisplayDelayDuration = 1.0f;
		[SerializeField]
		private bool m_ShowResultMessage = true;

		private eResult m_Result = eResult.CANCELLED;

		private Timer m_WaitTimer = new Timer(0.0f, true);

		protected StringBuilder m_UserInput = new StringBuilder();

		public IAgeGateKeypad Keypad
		{
			get { return m_Keypad; }
			set { m_Keypad = value; }
		}

		public IAgeGateLabels Labels
		{
			get { return m_Labels; }
			set { m_Labels = value; }
		}

		public eChallengeType ChallengeType
		{
			get { return this.m_ChallengeType; }
			set { SetChallengeType(value); }
		}

		public AgeGateChallenge Challenge
		{
			get { return m_Challenge; }
		}

		public int MaxRetryCount
		{
			get { return this.GetMaxRetryCount(); }
			set { SetMaxRetryCount(value); }
		}
		

		public bool SaveBirthYear
		{
			get { return this.m_SaveBirthYear; }
			set { this.m_SaveBirthYear = value; }
		}

		public bool ShowResultMessage
		{
			get { return this.m_ShowResultMessage; }
			set { this.m_ShowResultMessage = value; }
		}

		protected virtual void Awake()
		{
			m_Keypad = GetComponentInChildren<IAgeGateKeypad>(true);
			m_Labels = GetComponentInChildren<IAgeGateLabels>(true);
			AgeGateInitializer.ConfigurationUpdated += OnConfigurationUpdated;
			OnConfigurationUpdated(AgeGateInitializer.Configuration);
			SetChallengeType(this.m_ChallengeType);
		}

		private void OnConfigurationUpdated(AgeGateConfiguration config)
		{
			if(config != null)
			{
				m_Configuration = config;
			}
		}

		private void OnDisable()
		{
			UnregisterDelegates();
		}

		private void OnEnable()
		{
			RegisterDelegates();
		}

		private void Update()
		{
			UpdateEditorInput();
			UpdateTimers();
		}

		public static eChallengeType GetChallengeType(string name)
		{
			eChallengeType type = eChallengeType.DEFAULT;

			switch (name)
			{
				case "SEQUENCE":
				{
					type = eChallengeType.SEQUENCE;
				}
				break;
				case "MULTIPLICATION":
				{
					type = eChallengeType.MULTIPLICATION;
				}
				break;
				case "BIRTH_YEAR":
				{
					type = eChallengeType.BIRTH_YEAR;
				}
				break;
				case "SHAPE":
				{
					type = eChallengeType.SHAPE;
				}
				break;
			}

			return type;
		}

		[ContextMenu("Clear User Input")]
		public void ClearUserInput()
		{
			if (this.m_UserInput != null)
			{
				this.m_UserInput.Length = 0;
			}

			SetUserInputText(string.Empty);
		}

		protected string GetUserInput()
		{
			string input = string.Empty;

			if (this.m_UserInput != null)
			{
				input = this.m_UserInput.ToString();
			}

			return input;
		}

		protected void AttemptChallenge(string value)
		{
			if (this.m_Challenge != null && !string.IsNullOrEmpty(value))
			{
				this.m_Challenge.Attempt(value, OnChallengeResponseReceived);
			}
		}
		
		protected virtual void RegisterDelegates()
		{
			if(this.m_Keypad != null)
			{
				this.m_Keypad.ButtonReleased += OnButtonReleased;
			}
		}

		protected virtual void UnregisterDelegates()
		{
			if(this.m_Keypad != null)
			{
				this.m_Keypad.ButtonReleased -= OnButtonReleased;
			}
		}

		protected virtual void UpdateTimers()
		{
			if (this.m_WaitTimer != null)
			{
				this.m_WaitTimer.Update();
			}
		}
		
		protected virtual void OnChallengeFailed()
		{
			this.m_Result = eResult.FAILED;
			DisplayMessage(LocalizationKeys.FAILURE, SignalResult);
		}

		protected virtual void OnChallengeRetry()
		{
			DisplayMessage(LocalizationKeys.RETRY, InitializeChallenge);
		}

		protected virtual void OnChallengeSucceeded()
		{
			this.m_Result = eResult.SUCCESS;

			DisplayMessage(LocalizationKeys.SUCCESS, SignalResult);
		}
		
		protected virtual void OnButtonReleased(string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				m_UserInput.Append(value);
				string input = GetUserInput();

				if (!string.IsNullOrEmpty(input))
				{
					SetUserInputText(input);
					AttemptChallenge(input);
				}
			}
		}
		
		protected virtual void Backspace()
		{
			if (m_UserInput.Length > 0)
			{
				m_UserInput.Length--;
				string input = GetUserInput();
				SetUserInputText(input);
			}
		}

		protected void SetUserInputText(string value)
		{
			if (this.m_Labels != null)
			{
				this.m_Labels.UserInput = value;
			}
		}

		protected void LockKeypad()
		{
			SetKeypadInteractable(false);
		}

		protected void UnlockKeypad()
		{
			SetKeypadInteractable(true);
		}

		private AgeGateChallenge CreateChallenge(eChallengeType type)
		{
			switch (type)
			{
				case eChallengeType.AGE:
				{
					return new MixedAudienceChallenge();
				}

				case eChallengeType.BIRTH_YEAR:
				{
					BirthYearChallenge challenge = new BirthYearChallenge();
					challenge.MixedAudienceChallenge = this.m_SaveBirthYear;
					if(m_Configuration != null)
					{
						challenge.AdultAge = AdvertisementHelper.AdulthoodAge();
						challenge.MaxAge = m_Configuration.MaximumAge;
						challenge.MinAge = m_Configuration.MinimumAge;
					}
					return challenge;
				}

				case eChallengeType.MULTIPLICATION:
				{
					return new MultiplicationChallenge();
				}
				
				case eChallengeType.SHAPE:
				{
					return new ShapeChallenge(m_AgeGateViewUI);
				}
				default:
				{
					return new SequenceChallenge();
				}
			}
		}

		private void DisplayMessage(string messageKey, params Action[] actions)
		{
			LockKeypad();

			if (ShowResultMessage)
			{
				ClearUserInput();

				string message = AgeGateUtilities.GetLocalizedString(messageKey);

				SetUserInputText(message);
			}

			Action captureActions = null;

			if (actions != null)
			{
				for (int i = 0; i < actions.Length; i++)
				{
					captureActions += actions[i];
				}
			}

			StartWaitTimer(this.m_MessageDisplayDelayDuration, captureActions);
		}

		private int GetMaxRetryCount()
		{
			int maxCount = 0;

			if (this.m_Challenge != null)
			{
				maxCount = this.m_Challenge.MaxRetryCount;
			}

			return maxCount;
		}

		private void InitializeChallenge()
		{
			if (this.m_Challenge != null)
			{
				this.m_Challenge.Reset();

				SetChallengePromptText(this.m_Challenge.Prompt);
				SetTitleText(this.m_Challenge.Title);
			}

			ClearUserInput();

			UnlockKeypad();
		}

		private void OnChallengeResponseReceived(AgeGateChallenge.eResponse response)
		{
			switch (response)
			{
				case AgeGateChallenge.eResponse.FAIL:
				{
					OnChallengeFailed();
				}
				break;

				case AgeGateChallenge.eResponse.RETRY:
				{
					OnChallengeRetry();
				}
				break;

				case AgeGateChallenge.eResponse.SUCCESS:
				{
					OnChallengeSucceeded();
				}
				break;
			}
		}

		private void SetChallenge(AgeGateChallenge challenge)
		{
			this.m_Challenge = challenge;
			ClearUserInput();
		}

		private void SetChallengePromptText(string value)
		{
			if (this.m_Labels != null)
			{
				this.m_Labels.ChallengePrompt = value;
			}
		}

		private void SetChallengeType(eChallengeType type)
		{
			this.m_ChallengeType = type;
			this.m_Challenge = CreateChallenge(this.m_ChallengeType);
			
			InitializeChallenge();
		}

		private void SetKeypadInteractable(bool isInteractable)
		{
			if (m_Keypad != null)
			{
				m_Keypad.IsInteractable = isInteractable;
			}
		}

		private void SetMaxRetryCount(int value)
		{
			if (this.m_Challenge != null)
			{
				this.m_Challenge.MaxRetryCount = value;
			}
		}

		private void SetTitleText(string value)
		{
			if (this.m_Labels != null)
			{
				this.m_Labels.Title = value;
			}
		}

		private void SignalResult()
		{
			if (this.m_ResultReceived != null)
			{
				this.m_ResultReceived(this.m_Result);
			}
		}

		private void StartWaitTimer(float duration, Action onDone)
		{
			if (this.m_WaitTimer != null && onDone != null)
			{
				this.m_WaitTimer.m_OnDone = new Timer.OnDone(() => onDone());
				this.m_WaitTimer.Start(duration);
			}
		}

		private void UpdateEditorInput()
		{
			#if UNITY_EDITOR

			if (Input.GetKeyDown(KeyCode.Escape))
			{
				SendMessage("OnKeypadButtonReleased", "<", SendMessageOptions.RequireReceiver);
			}

			#endif
		}
	}
}
