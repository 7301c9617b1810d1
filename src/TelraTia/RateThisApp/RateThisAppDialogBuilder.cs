/*
 * Shows a localized rate-this-app dialog and, when its confirm button is pressed, can put an age
 * gate in front of the rating step. Show builds a DialogBuilder, hooks its confirm event to
 * OnConfirmButtonPressed and forwards the dialog's Closed event to this class's Closed
 * subscribers. Passing the gate, or having it turned off, hands the press to RateThisAppManager
 * and then asks FlowManager to close the view. Failing the gate only closes the view.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.RateThisApp
{
    using BelnoTra;
    using BelnoTra.Views;
    using BelnoTra.Views.Dialogs;
    using AgeGates;

    public class RateThisAppDialogBuilder
    {
        const string DEBUG_TAG = "RateThisApp";

        const string STARS_PREFAB_RESOURCE_PATH = "RateThisApp/Prefabs/RateThisAppStars";

        static RectTransform m_StarsInstance;

        [SerializeField]
        bool m_UseAgeGate = true;

        [SerializeField]
        int m_MaxAgeGateAttempts = 2;

        private static class FlowActions
        {
            public const string CLOSE = "CLOSE";
        }

        private static class LocalizationKeys
        {
            public const string TITLE_TEXT = "RATE_APP_BTN";
            public const string MESSAGE_TEXT = "RATE_THIS_APP_MSG";
            public const string CONFIRM_BUTTON_TEXT = "RATE_THIS_APP_YES";
        }


        event Action m_Closed;
        public event Action Closed
        {
            add { this.m_Closed += value; }
            remove { this.m_Closed -= value; }
        }

        public bool UseAgeGate
        {
            get { return m_UseAgeGate; }
            set { m_UseAgeGate = value; }
        }

        public int MaxAgeGateAttempts
        {
            get { return m_MaxAgeGateAttempts; }
            set { m_MaxAgeGateAttempts = value; }
        }
        public void Show()
        {
            var dialogBuilder = new DialogBuilder()
            {
                IsLocalized = true,
                IsInternetEnabled = true,
                TitleText = LocalizationKeys.TITLE_TEXT,
                MessageText = LocalizationKeys.MESSAGE_TEXT,
                ConfirmButtonText = LocalizationKeys.CONFIRM_BUTTON_TEXT,
            };

            dialogBuilder.Confirmed += OnConfirmButtonPressed;     
            // The subscribers' delegate is combined into the dialog's event at this moment, so
            // handlers added to Closed after Show are not called for this dialog.
            dialogBuilder.Closed += this.m_Closed;
            dialogBuilder.ShowDialog();
        }

        /// <summary>
        /// Does nothing when no FlowManager instance exists.
        /// </summary>
        static void CloseView()
        {
            if (!FlowManager.IsInstanceNull)
            {
                FlowManager.Instance.TriggerAction(FlowActions.CLOSE, null, null, LoadSceneMode.Additive);
            }
        }

        static void ShowAgeGate(int maxAttempts, Action onFailed = null, Action onSucceeded = null)
        {
            var ageGateBuilder = new AgeGateBuilder()
            {
                MaxAttempts = maxAttempts
            };

            ageGateBuilder.Failed += onFailed;
            ageGateBuilder.Succeeded += onSucceeded;
            ageGateBuilder.ShowAgeGate();
        }

        /// <summary>
        /// Without a RateThisAppManager instance the press is ignored and the view stays open.
        /// </summary>
        static void RateApp()
        {
            if (!RateThisAppManager.IsInstanceNull)
            {
                RateThisAppManager.Instance.HandleRateItPressed();
                CloseView();
            }
        }

        /// <summary>
        /// With the gate on, only a passed gate reaches RateApp, and a failed gate closes the view
        /// without rating.
        /// </summary>
        void OnConfirmButtonPressed()
        {
            if (m_UseAgeGate)
            {
                ShowAgeGate(m_MaxAgeGateAttempts, onFailed: CloseView, onSucceeded: RateApp);
            }
            else
            {
                RateApp();
            }
        }
    }
}
