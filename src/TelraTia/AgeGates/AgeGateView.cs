/*
 * Hosts the age gate in a flow-managed view. On load it reads the caller's parameters, such as the
 * builder's dictionary, and pushes them into the gate component and its UI, then listens for the
 * gate's result and the close button. A result is logged to telemetry and turned into a SUCCESS or
 * CLOSE flow action. Closing reports a missing result as CANCELLED and then calls the caller's
 * closed callback. While open, the view disables multitouch and reseeds Unity's random generator,
 * and it restores both afterwards.
 */
using System;
using System.Collections.Generic;
using TelraTia.AgeGates.Initialization;
using TelraTia.AgeGates.Telemetry;
using TelraTia.AgeGates.UI;
using TelraTia.BelnoTra.Styles;
using TelraTia.BelnoTra.Views;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	public class AgeGateView : BUIView
	{
		public enum eAgeGateResult
		{
			SUCCESS, 
			FAILED,
			CANCELLED
		}

		private static class Messages
		{
			public const string CLOSED = "OnAgeGateClosed";
		}

		public static class FlowActionKeys
		{
			public const string CLOSE = "CLOSE";
			public const string SUCCESS = "SUCCESS";
		}

		public static class FlowParameterKeys
		{
			public static class Actions
			{
				public const string CLOSED = "CLOSED_ACTION";
			}

			public const string CHALLENGE_TYPE = "CHALLENGE_TYPE";
			public const string LOCATION = "LOCATION";
			public const string MAX_ATTEMPTS = "MAX_ATTEMPTS";
			/// <summary>
			/// The value is PARAMETER. It holds caller data that is passed back in the result
			/// action's parameters and, when it is a GameObject, receives OnAgeGateClosed on close.
			/// </summary>
			public const string PARAMETERS = "PARAMETER";
			public const string RESULT = "RESULT";
			public const string SAVE_BIRTHYEAR = "SAVE_BIRTHYEAR";
			public const string SHOW_CHALLENGE_MESSAGE = "SHOW_CHALLENGE_MESSAGE";
			/// <summary>
			/// The value is SHOW_CLOSE_MESSAGE, matching the key the builder writes for its close
			/// button option.
			/// </summary>
			public const string SHOW_CLOSE_BUTTON = "SHOW_CLOSE_MESSAGE";
			public const string SHOW_RESULT_MESSAGE = "SHOW_RESULT_MESSAGE";
			public const string SHOW_LEAVING_NOTE = "SHOW_LEAVING_NOTE";
			public const string FULL_SCREEN_CLOSE_BUTTON = "FULL_SCREEN_CLOSE_BUTTON";
			public const string STYLE = "STYLE";
			
			public static class Text
			{
				public const string TITLE = "TITLE";
			}
		}

		private const string DEBUG_TAG = "AgeGate";
		
		[SerializeField, Header("Age Gate View")]
		protected AgeGate m_AgeGate;

		[SerializeField]
		protected IAgeGateViewUI m_UI;

		private Action<AgeGate.eResult> m_Closed;
		
		private object m_ViewLoadedParameters;
		private string m_Location;

		private bool m_InputMultitouchEnabledValue;

		private UnityEngine.Random.State m_RandomState;

		/// <summary>
		/// Stays CANCELLED until the gate reports a result, which is how CloseView tells a
		/// dismissed gate from a finished one.
		/// </summary>
		private AgeGate.eResult m_Result = AgeGate.eResult.CANCELLED;
		
		/// <summary>
		/// The previous multitouch setting is saved here, and it is put back at the very end of
		/// CloseView.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			m_UI = GetComponentInChildren<IAgeGateViewUI>(true);
			this.m_InputMultitouchEnabledValue = Input.multiTouchEnabled;
			Input.multiTouchEnabled = false;
			SingletonComponent<TouchManager>.Instance.CancelAllTouches();
		}

		/// <summary>
		/// Delegates come off first, so no gate result reaches this view while it closes. A calling
		/// GameObject passed under PARAMETER is told the closing ACTION. After the base close, a
		/// view that never got a result records and logs CANCELLED. Only then does the closed
		/// callback receive the final result.
		/// </summary>
		public override void CloseView(Dictionary<string, object> parameters)
		{
			UnregisterDelegates();

			if(m_Parameters.ContainsKey("PARAMETER"))
			{
				GameObject callingObject = m_Parameters["PARAMETER"] as GameObject;
				if(callingObject != null)
				{
					string action = parameters["ACTION"] as string;
					callingObject.SendMessage(Messages.CLOSED, action);
				}
			}

			base.CloseView(parameters);

			if(m_Result == AgeGate.eResult.CANCELLED)
			{
				OnAgeGateResultReceived(AgeGate.eResult.CANCELLED);
			}

			if(this.m_Closed != null)
			{
				this.m_Closed(this.m_Result);
			}

			Input.multiTouchEnabled = this.m_InputMultitouchEnabledValue;
		}

		/// <summary>
		/// SaveBirthYear is set before the challenge type because the gate reads that flag when it
		/// builds a birth year challenge on a type change. MAX_ATTEMPTS is applied after the type,
		/// so the limit lands on the new challenge and not the replaced one. Without a
		/// CHALLENGE_TYPE entry, the existing challenge stays and does not see a flag set here.
		/// </summary>
		public override void OnViewLoaded(Dictionary<string, object> parameters)
		{
			base.OnViewLoaded(parameters);

			// The previous Unity random state is saved so OnViewClosed can restore it. Reseeding
			// from the clock gives each showing a fresh sequence without disturbing the sequence
			// other code was using.
			BackupRandomState();
			ReseedRandom();

			this.m_Closed = GetParameterValue<Action<AgeGate.eResult>>(FlowParameterKeys.Actions.CLOSED);

			m_Location = FromViewKey;
			
			m_ViewLoadedParameters = GetParameterValue<object>(FlowParameterKeys.PARAMETERS);

			if(parameters != null)
			{
				if(parameters.ContainsKey(FlowParameterKeys.SAVE_BIRTHYEAR))
				{
					m_AgeGate.SaveBirthYear = GetParameterValue<bool>(FlowParameterKeys.SAVE_BIRTHYEAR);
				}

				if(parameters.ContainsKey(FlowParameterKeys.SHOW_CHALLENGE_MESSAGE))
				{
					bool showChallengeMessage = GetParameterValue<bool>(FlowParameterKeys.SHOW_CHALLENGE_MESSAGE);
					SetChallengeMessageActive(showChallengeMessage);
				}

				if(parameters.ContainsKey(FlowParameterKeys.SHOW_CLOSE_BUTTON))
				{
					bool showCloseButton = GetParameterValue<bool>(FlowParameterKeys.SHOW_CLOSE_BUTTON);
					SetCloseButtonActive(showCloseButton);
				}

                if (parameters.ContainsKey(FlowParameterKeys.FULL_SCREEN_CLOSE_BUTTON))
                {
                    bool fullScreenCloseButtonEnabled = GetParameterValue<bool>(FlowParameterKeys.FULL_SCREEN_CLOSE_BUTTON);
                    SetFullScreenCloseButtonEnabled(fullScreenCloseButtonEnabled);
                }
				
				if(parameters.ContainsKey (FlowParameterKeys.SHOW_RESULT_MESSAGE))
				{
					m_AgeGate.ShowResultMessage = GetParameterValue<bool>(FlowParameterKeys.SHOW_RESULT_MESSAGE);
				}

				if(parameters.ContainsKey(FlowParameterKeys.SHOW_LEAVING_NOTE))
				{
					bool showLeavingAppDisclaimer = GetParameterValue<bool>(FlowParameterKeys.SHOW_LEAVING_NOTE);
					SetLeavingAppDisclaimerTextActive(showLeavingAppDisclaimer);
				}
			}

			object value = GetParameterValue<object>(FlowParameterKeys.CHALLENGE_TYPE);

			AgeGate.eChallengeType challengeType = ParseChallengeType(value);
			
			if(challengeType != AgeGate.eChallengeType.DEFAULT)
			{
				SetChallengeType(challengeType);
			}
			
			// A zero or negative count leaves the challenge's own retry limit.
			int maxAttempts = GetParameterValue<int>(FlowParameterKeys.MAX_ATTEMPTS);
			if(m_AgeGate != null && maxAttempts > 0)
			{
				this.m_AgeGate.MaxRetryCount = maxAttempts;
			}

			RegisterDelegates();
		}

		protected override void OnViewClosed()
		{
			base.OnViewClosed();
			RestoreRandomState();
		}

		/// <summary>
		/// A string goes through AgeGate.GetChallengeType, so unknown names and AGE come back as
		/// DEFAULT and change nothing. Any other value must be a boxed challenge type, which is
		/// what the builder stores.
		/// </summary>
		private static AgeGate.eChallengeType ParseChallengeType(object value)
		{
			AgeGate.eChallengeType result = AgeGate.eChallengeType.DEFAULT;
			if(value != null)
			{
				if(value is string)
				{
					string typeName = value as string;
					result = AgeGate.GetChallengeType(typeName);
				}
				else
				{
					result = (AgeGate.eChallengeType)value;
				}
			}

			return result;
		}

		private static void TriggerFlowAction(string action, Dictionary<string, object> parameters = null)
		{
			if(FlowManager.IsInstanceNull == false && string.IsNullOrEmpty(action) == false)
			{
				FlowManager.Instance.TriggerAction(action, parameters, null, LoadSceneMode.Additive);
			}
		}

		private void BackupRandomState()
		{
			m_RandomState = UnityEngine.Random.state;
		}

		/// <summary>
		/// Telemetry receives the context name, the view key the gate was opened from, the
		/// challenge type, the result and the challenge's attempt count.
		/// </summary>
		private void OnAgeGateResultReceived(AgeGate.eResult result)
		{
			m_Result = result;
			
			if(m_TelemetryContext != null)
			{
				TelemetryEvents.LogResult(m_TelemetryContext.ContextName, m_Location, m_AgeGate.ChallengeType, m_Result, m_AgeGate.Challenge.AttemptsCount);
			}

			var parameters = new Dictionary<string, object>
			{
				{FlowParameterKeys.PARAMETERS, m_ViewLoadedParameters}, 
				{FlowParameterKeys.RESULT, result}, 
			};

			// Only SUCCESS takes its own flow action. FAILED and CANCELLED both close, unless the
			// view is already closed (a cancel reported from CloseView), which would close the
			// view underneath.
			string flowAction = FlowActionKeys.CLOSE;
			if(result == AgeGate.eResult.SUCCESS)
			{
				flowAction = FlowActionKeys.SUCCESS;
			}

			if(!IsClosed)
			{
				TriggerFlowAction(flowAction, parameters);
			}
		}

		/// <summary>
		/// Sends CLOSE without a result, so m_Result stays CANCELLED and a following CloseView
		/// reports a cancel.
		/// </summary>
		private void OnCloseButtonReleased()
		{
			TriggerFlowAction(FlowActionKeys.CLOSE);
		}

		private void RegisterDelegates()
		{
			if(m_AgeGate != null)
			{
				m_AgeGate.ResultReceived += OnAgeGateResultReceived;
			}

			if(m_UI != null)
			{
				m_UI.CloseButtonAction += OnCloseButtonReleased;
			}
		}

		private void ReseedRandom()
		{
			// Ticks is a long, and in the default unchecked context the cast keeps its low 32
			// bits, which still change from one showing to the next.
			int seed = (int)DateTime.Now.Ticks;
			UnityEngine.Random.InitState(seed);
		}

		private void RestoreRandomState()
		{
			UnityEngine.Random.state = m_RandomState;
		}

		private void SetChallengeType(AgeGate.eChallengeType challengeType)
		{
			if(m_AgeGate != null)
			{
				m_AgeGate.ChallengeType = challengeType;
			}
		}

		private void SetChallengeMessageActive(bool isActive)
		{
			if(m_UI != null)
			{
				m_UI.ShowChallengeMessage = isActive;
			}
		}

		private void SetCloseButtonActive(bool isActive)
		{
			if(m_UI != null)
			{
				m_UI.ShowCloseButton = isActive;
			}
		}

        private void SetFullScreenCloseButtonEnabled(bool isActive)
        {
            if (m_UI != null)
            {
                m_UI.FullScreenCloseButtonEnabled = isActive;
            }
        }		

		private void SetLeavingAppDisclaimerTextActive(bool isActive)
		{
			if(m_UI != null)
			{
				m_UI.ShowLeavingAppDisclaimer = isActive;
			}
		}

		private void UnregisterDelegates()
		{
			if(m_AgeGate != null)
			{
				m_AgeGate.ResultReceived -= OnAgeGateResultReceived;
			}

			if(m_UI != null)
			{
				m_UI.CloseButtonAction -= OnCloseButtonReleased;
			}
		}
	}
}
