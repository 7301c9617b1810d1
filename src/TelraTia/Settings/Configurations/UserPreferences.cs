/*
 * Stores the user's on/off choices for mobile data, music, sound effects, voiceovers and
 * advertisements through SaveManager, and passes the audio ones on to AudioManager and
 * VoiceoverManager whenever they are set. The advertisement keys are fixed literals. The other
 * four key names are assigned from outside through the Key properties, and they must be set before
 * any getter, setter or Load() runs; Save refuses to store anything while a key is null or empty.
 * Load() first moves values found under old key names to the configured keys. It then sets each
 * audio preference again so the stored value reaches the audio systems. Loads, deletes, and saves
 * that pass the key and value checks are reported through the static events.
 */
using UnityEngine;
using System;

namespace TelraTia.Settings.Configurations
{
    public static class UserPreferences
    {
        private const string DEBUG_TAG = "AppSettings";

        /// <summary>
        /// Storage key names, null until assigned through the matching Key properties;
        /// SettingsInitializer copies them from its configuration at startup.
        /// </summary>
        private static string m_MobileDataEnabledKey;

        private static string m_MusicEnabledKey;
        private static string m_SoundEffectsEnabledKey;
        private static string m_VoiceoversEnabledKey;
        
        /// <summary>
        /// Private backing delegates behind the public events, so this class can test for
        /// subscribers and raise them while outside code can only add or remove handlers.
        /// </summary>
        private static event Action<string> m_PreferenceDeleted;
        private static event Action<string, object> m_PreferenceLoaded;
        private static event Action<string, object> m_PreferenceSaved;

        public static event Action<string> PreferenceDeleted { add { m_PreferenceDeleted += value; } remove { m_PreferenceDeleted -= value; } }
        public static event Action<string, object> PreferenceLoaded { add { m_PreferenceLoaded += value; } remove { m_PreferenceLoaded -= value; } }
        public static event Action<string, object> PreferenceSaved { add { m_PreferenceSaved += value; } remove { m_PreferenceSaved -= value; } }

        /// <summary>
        /// Reads true when either of two stored flags is true; writing stores the same value under
        /// both.
        /// </summary>
        public static bool AdvertisementsEnabled
        {
            get
            {
                return AreAdvertisementsEnabled();
            }
            set
            {
                SetAdvertisementsEnabled(value);
            }
        }

        /// <summary>
        /// Unlike the audio preferences, writing this one only stores the value; apart from
        /// PreferenceSaved nothing else is notified.
        /// </summary>
        public static bool MobileDataEnabled
        {
            get
            {
                return Load<bool>(m_MobileDataEnabledKey, Defaults.MOBILE_DATA_ENABLED);
            }

            set
            {
                Save(m_MobileDataEnabledKey, value);
            }
        }

        public static bool MusicEnabled
        {
            get
            {
                return Load<bool>(m_MusicEnabledKey, Defaults.MUSIC_ENABLED);
            }

            set
            {
                // Goes through SetMusicEnabled so the music mute state follows the stored value at
                // once.
                SetMusicEnabled(value);
            }
        }

        public static bool SoundEffectsEnabled
        {
            get
            {
                return Load<bool>(m_SoundEffectsEnabledKey, Defaults.SOUND_EFFECTS_ENABLED);
            }

            set
            {
                SetSoundEffectsEnabled(value);
            }
        }

        public static bool VoiceoversEnabled
        {
            get
            {
                return Load<bool>(m_VoiceoversEnabledKey, Defaults.VOICEOVERS_ENABLED);
            }

            set
            {
                SetVoiceoversEnabled(value);
            }
        }

        /// <summary>
        /// Key names used by the preference properties above. Changing one later does not move
        /// values already stored under the previous name.
        /// </summary>
        public static string MobileDataEnabledKey
        {
            get
            {
                return m_MobileDataEnabledKey;
            }

            set
            {
                m_MobileDataEnabledKey = value;
            }
        }

        public static string MusicEnabledKey
        {
            get
            {
                return m_MusicEnabledKey;
            }
            set
            {
                m_MusicEnabledKey = value;
            }
        }

        public static string SoundEffectsEnabledKey
        {
            get
            {
                return m_SoundEffectsEnabledKey;
            }
            set
            {
                m_SoundEffectsEnabledKey = value;
            }
        }

        public static string VoiceoversEnabledKey
        {
            get
            {
                return m_VoiceoversEnabledKey;
            }
            set
            {
                m_VoiceoversEnabledKey = value;
            }
        }

        /// <summary>
        /// PreferenceDeleted is raised unconditionally once Remove returns, with the same key.
        /// </summary>
        public static void Delete(string key)
        {
            SaveManager.Instance.Remove(key);

            if (m_PreferenceDeleted != null)
            {
                m_PreferenceDeleted(key);
            }
        }

        /// <summary>
        /// Must run after the key names are set. Legacy values are transferred first so the reads
        /// below see them. Each audio preference is then read, falling back to its default, and
        /// written back through its setter. That stores the key for later sessions and applies the
        /// mute or enable state to the audio systems.
        /// </summary>
        public static void Load()
        {
            TransferLegacySettings();

            SetMusicEnabled(MusicEnabled);
            SetSoundEffectsEnabled(SoundEffectsEnabled);
            SetVoiceoversEnabled(VoiceoversEnabled);
        }

        /// <summary>
        /// Picks the SaveManager overload from T; only bool, float, int and string are handled.
        /// defaultValue must be boxed as exactly T because the casts unbox it, so passing 1 when T
        /// is float throws InvalidCastException. A null default becomes default(T), for example
        /// false for bool. For any other T the error is logged and the default is returned.
        /// PreferenceLoaded fires on every call, including each property getter read.
        /// </summary>
        public static T Load<T>(string key, object defaultValue = null)
        {
            object defaultResult = defaultValue ?? default(T);
            object result = defaultResult;
            Type type = typeof(T);
            
            if (type == typeof(bool))
            {
                result = SaveManager.Instance.Load(key, (bool)defaultResult);
            }
            else if (type == typeof(float))
            {
                result = SaveManager.Instance.Load(key, (float)defaultResult);
            }
            else if (type == typeof(int))
            {
                result = SaveManager.Instance.Load(key, (int)defaultResult);
            }
            else if (type == typeof(string))
            {
                result = SaveManager.Instance.Load(key, (string)defaultResult);
            }
            else
            {
                Debudge.LogErrorFormat(DEBUG_TAG, "Unable to load object of type \"{0}\".", type.Name);
            }

            if (m_PreferenceLoaded != null)
            {
                m_PreferenceLoaded(key, result);
            }

            return (T)result;
        }

        /// <summary>
        /// Dispatches on the exact runtime type of value. A double such as 1.5, or a long, is
        /// logged as unsupported and not stored, so pass 1.5f or an int. A null or empty key, or a
        /// null value, is logged and returns before anything is stored or announced. An unsupported
        /// type is logged, but PreferenceSaved is still raised afterwards.
        /// </summary>
        public static void Save(string key, object value)
        {
            if (string.IsNullOrEmpty(key))
            {
                Debudge.LogErrorFormat(DEBUG_TAG, "Key is null or empty.");
                return;
            }

            if (value == null)
            {
                Debudge.LogErrorFormat(DEBUG_TAG, "Value for key \"{0}\" is null.", key);
                return;
            }

            if (value != null)
            {
                Type type = value.GetType();
                
                if (type == typeof(bool))
                {
                    SaveManager.Instance.Save(key, (bool)value);
                }
                else if (type == typeof(float))
                {
                    SaveManager.Instance.Save(key, (float)value);
                }
                else if (type == typeof(int))
                {
                    SaveManager.Instance.Save(key, (int)value);
                }
                else if (type == typeof(string))
                {
                    SaveManager.Instance.Save(key, (string)value);
                }
                else
                {
                    Debudge.LogErrorFormat(DEBUG_TAG, "Unable to save object of type \"{0}\".", type.Name);
                }
            }

            if (m_PreferenceSaved != null)
            {
                m_PreferenceSaved(key, value);
            }
        }

        /// <summary>
        /// Both flags default to true when absent, so the result is false only when both are stored
        /// as false. For example, AdvertisementPromoKey stored false with PromoPopup absent gives
        /// false | true = true.
        /// </summary>
        private static bool AreAdvertisementsEnabled()
        {
            bool result = false;
            result |= Load<bool>("AdvertisementPromoKey", Defaults.ADVERTISEMENTS_ENABLED);
            return result | Load<bool>("PromoPopup", Defaults.ADVERTISEMENTS_ENABLED);
        }

        /// <summary>
        /// Both flags are written so that AreAdvertisementsEnabled afterwards returns exactly the
        /// value set here.
        /// </summary>
        private static void SetAdvertisementsEnabled(bool isEnabled)
        {
            Save("AdvertisementPromoKey", isEnabled);

            Save("PromoPopup", isEnabled);
        }

        private static void SetMusicEnabled(bool isEnabled)
        {
            Save(m_MusicEnabledKey, isEnabled);

            // The value is stored first, then music is muted when disabled; MuteMusic takes a mute
            // flag, hence the negation.
            AudioManager.Instance.MuteMusic(!isEnabled);
        }

        private static void SetSoundEffectsEnabled(bool isEnabled)
        {
            Save(m_SoundEffectsEnabledKey, isEnabled);

            AudioManager.Instance.MuteSFX(!isEnabled);
        }

        private static void SetVoiceoversEnabled(bool isEnabled)
        {
            Save(m_VoiceoversEnabledKey, isEnabled);

            // Voiceovers are switched in two places, the audio manager and VoiceoverManager, and
            // both take the enabled flag directly.
            AudioManager.Instance.EnableVO(isEnabled);
            TelraTia.Voiceovers.VoiceoverManager.Instance.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The configured keys are the destinations, so this must run after they are set. A
        /// destination that is still null or empty makes TransferValue skip that preference and
        /// leave the legacy value where it is.
        /// </summary>
        private static void TransferLegacySettings()
        {
            TransferValue<bool>(LegacyKeys.MOBILE_DATA_ENABLED, m_MobileDataEnabledKey, Defaults.MOBILE_DATA_ENABLED);

            TransferValue<bool>(LegacyKeys.MUSIC_ENABLED, m_MusicEnabledKey, Defaults.MUSIC_ENABLED);
            TransferValue<bool>(LegacyKeys.SOUND_EFFECTS_ENABLED, m_SoundEffectsEnabledKey, Defaults.SOUND_EFFECTS_ENABLED);
            TransferValue<bool>(LegacyKeys.VOICEOVERS_ENABLED, m_VoiceoversEnabledKey, Defaults.VOICEOVERS_ENABLED);
        }

        /// <summary>
        /// Acts only when the old key exists in PlayerPrefs. It reads the value through
        /// Load&lt;T&gt; with the given default, saves it under toKey, then removes the old key
        /// through Delete. PreferenceLoaded, PreferenceSaved and PreferenceDeleted are raised in
        /// that order.
        /// </summary>
        private static void TransferValue<T>(string fromKey, string toKey, object defaultValue)
        {
            if (PlayerPrefs.HasKey(fromKey) && !string.IsNullOrEmpty(toKey))
            {
                T value = Load<T>(fromKey, defaultValue);

                Save(toKey, value);

                Delete(fromKey);
            }
        }

        /// <summary>
        /// Values returned by the getters when a key has never been stored.
        /// </summary>
        private static class Defaults
        {
            public const bool ADVERTISEMENTS_ENABLED = true;
            public const bool MOBILE_DATA_ENABLED = false;
            public const bool MUSIC_ENABLED = true;
            public const bool SOUND_EFFECTS_ENABLED = true;
            public const bool VOICEOVERS_ENABLED = true;
        }

        /// <summary>
        /// Pre-migration key names; TransferLegacySettings reads the mobile-data, music,
        /// sound-effects and voiceover ones.
        /// </summary>
        private static class LegacyKeys
        {
            public const string ADVERTISEMENTS_ENABLED = "isAdvertisementEnabled";
            public const string MOBILE_DATA_ENABLED = "isCellDataEnabled";
            public const string MUSIC_ENABLED = "isMusicOn";
            public const string SOUND_EFFECTS_ENABLED = "isSFXOn";
            public const string VOICEOVERS_ENABLED = "isVOSFXOn";
        }
    }
}
