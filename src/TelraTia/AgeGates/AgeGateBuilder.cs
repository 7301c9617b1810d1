/*
 * Collects age gate options, then ShowAgeGate packs them into a dictionary under string keys and
 * triggers a flow action (GO_TO_AGE_GATE by default) with LoadSceneMode.Additive. The dictionary
 * carries a combined closed callback. OnClosed runs first and turns the result into the Succeeded,
 * Failed or Cancelled event, then the Closed subscribers run. Closed handlers are captured when
 * ShowAgeGate runs. The other three events are read from their fields only when the result
 * arrives.
 */
using System;
using System.Collections.Generic;
using TelraTia.BelnoTra.Styles;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.AgeGates
{
	[Serializable]
	public class AgeGateBuilder
	{
		/// <summary>
		/// Subscribers are folded into the closed callback inside CreateFlowParameters, so handlers
		/// added after ShowAgeGate are not called for that showing.
		/// </summary>
		private event Action<AgeGate.eResult> m_Closed;

		private event Action m_Cancelled;

		private event Action m_Succeeded;

		private event Action m_Failed;

		/// <summary>
		/// DEFAULT means no CHALLENGE_TYPE entry is sent, so the receiving view keeps its gate's
		/// current challenge type.
		/// </summary>
		[SerializeField]
		private AgeGate.eChallengeType m_ChallengeType = AgeGate.eChallengeType.DEFAULT;

		/// <summary>
		/// These entries are copied over the built-in ones last, so a key here such as STYLE or
		/// MAX_ATTEMPTS replaces the value taken from the matching field.
		/// </summary>
		private Dictionary<string, object> m_FlowParameters = new Dictionary<string, object>();

		[SerializeField]
		private BUIStyleResource m_Style;

		[SerializeField]
		private bool m_SaveBirthYear = false;

		[SerializeField]
		private bool m_ShowCloseButton = true;

		[SerializeField]
		private bool m_ShowChallengeMessage = true;

		[SerializeField]
		private bool m_ShowResultMessage = true;

		[SerializeField]
		private bool m_ShowLeavingAgeGate = true;

		[SerializeField]
		private bool m_FullScreenCloseButtonEnabled = true;

		/// <summary>
		/// Sent as MAX_ATTEMPTS. The view applies it as the retry limit only when it is above zero,
		/// so 0 keeps the challenge's own limit.
		/// </summary>
		[SerializeField]
		private int m_MaxAttempts = 2;

		[SerializeField]
		private string m_FlowAction = "GO_TO_AGE_GATE";


		public Dictionary<string, object> FlowParameters
		{
			get { return m_FlowParameters; }
		}

		public AgeGate.eChallengeType ChallengeType
		{
			get { return m_ChallengeType; }
			set { m_ChallengeType = value; }
		}

		public event Action<AgeGate.eResult> Closed
		{
			add { m_Closed += value; }
			remove { m_Closed -= value; }
		}
		public event Action Cancelled
		{
			add { m_Cancelled += value; }
			remove { m_Cancelled -= value; }
		}
		public event Action Failed
		{
			add { m_Failed += value; }
			remove { m_Failed -= value; }
		}
		public event Action Succeeded
		{
			add { m_Succeeded += value; }
			remove { m_Succeeded -= value; }
		}

		public BUIStyleResource Style
		{
			get { return m_Style; }
			set { m_Style = value; }
		}

		public bool SaveBirthYear
		{
			get { return m_SaveBirthYear; }
			set { m_SaveBirthYear = value; }
		}

		public bool ShowChallengeMessage
		{
			get { return m_ShowChallengeMessage; }
			set { m_ShowChallengeMessage = value; }
		}

		public bool ShowCloseButton
		{
			get { return m_ShowCloseButton; }
			set { m_ShowCloseButton = value; }
		}

		public bool ShowResultMessage
		{
			get { return m_ShowResultMessage; }
			set { m_ShowResultMessage = value; }
		}

		public bool ShowLeavingAgeGate
		{
			get { return m_ShowLeavingAgeGate; }
			set { m_ShowLeavingAgeGate = value; }
		}

		public bool FullScreenCloseButtonEnabled
		{
			get { return m_FullScreenCloseButtonEnabled; }
			set { m_FullScreenCloseButtonEnabled = value; }
		}

		public int MaxAttempts
		{
			get { return m_MaxAttempts; }
			set { m_MaxAttempts = value; }
		}

		public string FlowAction
		{
			get { return m_FlowAction; }
			set { m_FlowAction = value; }
		}

		public void ShowAgeGate()
		{
			Dictionary<string, object> parameters = CreateFlowParameters();

			TriggerFlowAction(m_FlowAction, parameters);
		}

		private static void SafeInvoke(Action action)
		{
			if (action != null)
			{
				action.Invoke();
			}
		}

		/// <summary>
		/// A null or empty action name shows nothing.
		/// </summary>
		private static void TriggerFlowAction(string action, Dictionary<string, object> parameters = null)
		{
			if (!string.IsNullOrEmpty(action))
			{
				FlowManager.Instance.TriggerAction(action, parameters, null, LoadSceneMode.Additive);
			}
		}

		private Dictionary<string, object> CreateFlowParameters()
		{
            // Delegates are immutable, so this combination holds the Closed subscribers present at
            // this moment. With none, the callback is just OnClosed. The close button flag goes
            // under SHOW_CLOSE_MESSAGE, which is the key string the view reads for its close
            // button.
            Action<AgeGate.eResult> closedAction = OnClosed;
            closedAction += m_Closed;

		    Dictionary<string, object> parameters = new Dictionary<string, object>
			{
				{ "STYLE", m_Style }, 
				{ "CLOSED_ACTION", closedAction }, 
				{ "MAX_ATTEMPTS", m_MaxAttempts }, 
				{ "SAVE_BIRTHYEAR", m_SaveBirthYear }, 
				{ "SHOW_CHALLENGE_MESSAGE", m_ShowChallengeMessage }, 
				{ "SHOW_CLOSE_MESSAGE", m_ShowCloseButton }, 
				{ "SHOW_RESULT_MESSAGE", m_ShowResultMessage }, 
				{ "SHOW_LEAVING_NOTE", m_ShowLeavingAgeGate }, 
				{ "FULL_SCREEN_CLOSE_BUTTON", m_FullScreenCloseButtonEnabled }, 
			};

			if (m_ChallengeType != AgeGate.eChallengeType.DEFAULT)
			{
				parameters["CHALLENGE_TYPE"] = m_ChallengeType;
			}

			foreach (KeyValuePair<string, object> parameter in m_FlowParameters)
			{
				parameters[parameter.Key] = parameter.Value;
			}

			return parameters;
		}

		/// <summary>
		/// Maps each result to its own event. An event with no handlers at that moment is skipped
		/// by SafeInvoke.
		/// </summary>
		private void OnClosed(AgeGate.eResult result)
		{
			switch (result)
			{
			    case AgeGate.eResult.FAILED:
			        SafeInvoke(m_Failed);
			        break;
			    case AgeGate.eResult.SUCCESS:
			        SafeInvoke(m_Succeeded);
			        break;
			    case AgeGate.eResult.CANCELLED:
			        SafeInvoke(m_Cancelled);
			        break;
			}
		}
	}
}
