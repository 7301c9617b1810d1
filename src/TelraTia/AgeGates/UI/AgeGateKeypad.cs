/*
 * Turns releases of the serialized buttons into one string event that carries the tapped button's
 * label text, so listeners get key values instead of button objects. OnEnable hooks each listed
 * button and OnDisable unhooks it, so a disabled keypad reports nothing.
 */
using System;
using System.Collections.Generic;
using TelraTia.BelnoTra;
using UnityEngine;

namespace TelraTia.AgeGates.UI
{
    /// <summary>
    /// The gate's keypad: its number and shape buttons, each reporting its label's text when
    /// released.
    /// </summary>
    public class AgeGateKeypad : MonoBehaviour, IAgeGateKeypad
    {
        [SerializeField]
        private List<BUIButton> m_Buttons = new List<BUIButton>();

        public event Action<string> ButtonReleased;

        public IList<BUIButton> Buttons
        {
            get { return m_Buttons; }
        }

        public bool IsInteractable
        {
            set
            {
                foreach (BUIButton button in m_Buttons)
                {
                    // Setting false locks every listed button, and BUIButton raises ButtonReleased
                    // only while it is interactable, so locked keys report nothing.
                    button.interactable = value;
                }
            }
        }

        private void OnEnable()
        {
            foreach (BUIButton button in m_Buttons)
            {
                button.ButtonReleased += OnButtonReleased;
            }
        }

        private void OnDisable()
        {
            foreach (BUIButton button in m_Buttons)
            {
                button.ButtonReleased -= OnButtonReleased;
            }
        }

        private void OnButtonReleased(IBUIButton button)
        {
            if (ButtonReleased != null)
            {
                // The cast relies on the senders being BUIButtons, which holds because only
                // entries of m_Buttons are subscribed.
                ButtonReleased(((BUIButton)button).Text.text);
            }
        }
    }
}
