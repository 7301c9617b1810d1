using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace TelraTia.BelnoTra.Views.Dialogs
{
    /// <summary>
    /// Opens a dialog view over the current one with a title, a message and a confirm button, a
    /// cancel button when CancelButtonText is given, and a close button when IsCloseButtonActive.
    /// The confirm and cancel buttons only raise Confirmed and Cancelled: the caller closes the
    /// dialog. The close button closes it. Closed is raised when the dialog has closed.
    /// </summary>
    public class DialogBuilder
    {
        private const string FLOW_ACTION = "GO_TO_DIALOG";

        public bool IsLocalized { get; set; }

        /// <summary>
        /// Whether the dialog's confirmation needs the internet; the game here is always online, so
        /// nothing follows from it.
        /// </summary>
        public bool IsInternetEnabled { get; set; }

        public bool IsCloseButtonActive { get; set; } = true;

        public string TitleText { get; set; }

        public string MessageText { get; set; }

        /// <summary>
        /// A long message; shown in the message's place when MessageText is empty.
        /// </summary>
        public string ScrollMessageText { get; set; }

        public string ConfirmButtonText { get; set; }

        public string CancelButtonText { get; set; }

        public event Action Confirmed;

        public event Action Cancelled;

        public event Action Closed;

        /// <summary>
        /// Handlers subscribed before the dialog answers are called, even after ShowDialog.
        /// </summary>
        public void ShowDialog()
        {
            var parameters = new Dictionary<string, object>
            {
                { BUIDialogView.ParameterKeys.TITLE, TitleText },
                { BUIDialogView.ParameterKeys.MESSAGE, string.IsNullOrEmpty(MessageText) ? ScrollMessageText : MessageText },
                { BUIDialogView.ParameterKeys.YES_BUTTON, ConfirmButtonText },
                { BUIDialogView.ParameterKeys.NO_BUTTON, CancelButtonText },
                { BUIDialogView.ParameterKeys.IS_LOCALIZED, IsLocalized },
                { BUIDialogView.ParameterKeys.CLOSE_BUTTON, IsCloseButtonActive },
                { BUIDialogView.ParameterKeys.CONFIRMED_ACTION, (Action)OnConfirmed },
                { BUIDialogView.ParameterKeys.CANCELLED_ACTION, (Action)OnCancelled },
                { BUIDialogView.ParameterKeys.CLOSED_ACTION, (Action)OnClosed },
            };
            FlowManager.Instance.TriggerAction(FLOW_ACTION, parameters, null, LoadSceneMode.Additive);
        }

        private void OnConfirmed()
        {
            if (Confirmed != null)
            {
                Confirmed();
            }
        }

        private void OnCancelled()
        {
            if (Cancelled != null)
            {
                Cancelled();
            }
        }

        private void OnClosed()
        {
            if (Closed != null)
            {
                Closed();
            }
        }
    }
}
