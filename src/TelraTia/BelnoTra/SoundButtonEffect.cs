/*
 * Plays a UI sound when a button is pressed and another when it is released, on top of what the
 * base button effect already does for those events. Each override runs the base handler first,
 * then hands its own clip to one shared helper. Clips come from the inspector or the two
 * properties.
 */
using UnityEngine;

namespace TelraTia.BelnoTra
{
    public class SoundButtonEffect : BUIButtonEffect
    {
        #region CONST
        const string DEBUG_TAG = "BelnoTra";
        #endregion

        #region FIELDS
        [SerializeField]
        AudioClip m_PressedSoundEffect;
        [SerializeField]
        AudioClip m_ReleasedSoundEffect;
        #endregion

        #region PROPERTIES
        public AudioClip PressedSoundEffect { get { return m_PressedSoundEffect; } set { m_PressedSoundEffect = value; } }
        public AudioClip ReleasedSoundEffect { get { return m_ReleasedSoundEffect; } set { m_ReleasedSoundEffect = value; } }
        #endregion

        #region OVERRIDES
        protected override void OnButtonPressed(IBUIButton button)
        {
            base.OnButtonPressed(button);

            PlaySoundEffect(m_PressedSoundEffect);
        }

        protected override void OnButtonReleased(IBUIButton button)
        {
            base.OnButtonReleased(button);

            PlaySoundEffect(m_ReleasedSoundEffect);
        }
        #endregion

        #region PRIVATE_METHODS
        private void PlaySoundEffect(AudioClip soundEffect)
        {
            // A null clip means no sound for that event, so either clip can be left unassigned and
            // the audio manager is not called at all.
            if(soundEffect != null)
            {
                AudioManager.Instance.PlayUISFX(soundEffect, true);
            }
        }
        #endregion
    }
}
