using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// A UI button with a label that tells its effects (BUIButtonEffect on the same object) when it
    /// is pressed and released.
    /// </summary>
    public class BUIButton : Button, IBUIButton
    {
        [SerializeField]
        private Text m_Text;

        public event Action<IBUIButton> ButtonPressed;

        public event Action<IBUIButton> ButtonReleased;

        /// <summary>
        /// The label; the first text under the button unless one is set.
        /// </summary>
        public Text Text
        {
            get
            {
                if (m_Text == null)
                {
                    m_Text = GetComponentInChildren<Text>(true);
                }
                return m_Text;
            }
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (IsInteractable() && ButtonPressed != null)
            {
                ButtonPressed(this);
            }
        }

        /// <summary>
        /// A release over the button is its click.
        /// </summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (IsActive() && IsInteractable() && ButtonReleased != null)
            {
                ButtonReleased(this);
            }
        }
    }
}
