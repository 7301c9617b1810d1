/*
 * Base for behaviours that react to a button on the same object. OnEnable finds the IBUIButton
 * there and subscribes the two empty virtual hooks, OnDisable unsubscribes them, and subclasses
 * override the hooks.
 */
using UnityEngine;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// Something a button does when pressed and released; sits beside the button it serves.
    /// </summary>
    public class BUIButtonEffect : MonoBehaviour
    {
        private IBUIButton m_Button;

        protected virtual void OnEnable()
        {
            // The button is looked up on every enable. With no button beside it, the effect stays
            // silent and OnDisable skips unhooking.
            m_Button = GetComponent<IBUIButton>();
            if (m_Button != null)
            {
                m_Button.ButtonPressed += OnButtonPressed;
                m_Button.ButtonReleased += OnButtonReleased;
            }
        }

        protected virtual void OnDisable()
        {
            if (m_Button != null)
            {
                m_Button.ButtonPressed -= OnButtonPressed;
                m_Button.ButtonReleased -= OnButtonReleased;
            }
        }

        protected virtual void OnButtonPressed(IBUIButton button)
        {
        }

        protected virtual void OnButtonReleased(IBUIButton button)
        {
        }
    }
}
