/*
 * Accumulates elapsed frame time for a named telemetry event that carries JSON-encoded parameters.
 * The caller drives it: Start (optionally resetting), Update once per frame, then Stop to freeze
 * the total. When IsHandlingPauseManager is set, no time is added while PauseManager reports a
 * pause. ToHashtable and FromHashtable round-trip the name, time, parameters JSON and id so a
 * timer can be stored and restored. The parameters JSON is decoded only on demand, either into a
 * dictionary or into a sorted display string.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.JsonUtilities;

namespace TelraTia.Telemetry.TimedEvents
{
    public class TelemetryTimer
    {
        #region Fields

        // Save and load keys.
        private const string SAVE_MANAGER_KEY_FORMAT = "TELEMETRY_TIMER_{0}";

        // Serialized keys.
        private const string SERIALIZED_ID_KEY = "EVENT_ID";
        private const string SERIALIZED_NAME_KEY = "EVENT_NAME";
        private const string SERIALIZED_TIME_KEY = "ACCUMULATED_TIME";
        /// <summary>
        /// Parameters are stored as the raw JSON string, not decoded.
        /// </summary>
        private const string SERIALIZED_PARAMETERS_KEY = "PARAMETERS_JSON";

        // Parameters strings.
        private const string PARAMETERS_STRING_DELIMITER = "; ";

        /// <summary>
        /// Off by default, so the timer keeps counting through pauses unless a caller opts in.
        /// </summary>
        private bool m_IsHandlingPauseManager = false;
        private bool m_IsStarted = false;
        /// <summary>
        /// Seconds, summed from Time.deltaTime across Update calls.
        /// </summary>
        private float m_AccumulatedTime = 0;
        private string m_EventId;
        private string m_EventName;
        private string m_ParametersJson;

        #endregion

        #region Constructors

        public TelemetryTimer(string eventName, string parametersJson = null)
        {
            m_EventName = eventName;
            m_ParametersJson = parametersJson;
        }

        #endregion

        #region Properties

        public bool IsHandlingPauseManager
        {
            get
            {
                return m_IsHandlingPauseManager;
            }

            set
            {
                m_IsHandlingPauseManager = value;
            }
        }

        public bool IsStarted
        {
            get
            {
                return m_IsStarted;
            }
        }

        public float AccumulatedTime
        {
            get
            {
                return m_AccumulatedTime;
            }

            set
            {
                m_AccumulatedTime = value;
            }
        }

        public string EventId
        {
            get
            {
                return m_EventId;
            }

            set
            {
                m_EventId = value;
            }
        }

        public string EventName
        {
            get
            {
                return m_EventName;
            }

            set
            {
                m_EventName = value;
            }
        }

        /// <summary>
        /// Decoded again on each read, so changes to the returned dictionary do not touch the
        /// timer.
        /// </summary>
        public Dictionary<string, string> ParametersDictionary
        {
            get
            {
                return GetParametersDictionary(m_ParametersJson);
            }
        }

        public string ParametersJSON
        {
            get
            {
                return m_ParametersJson;
            }

            set
            {
                m_ParametersJson = value;
            }
        }

        /// <summary>
        /// Decoded on each read; see JsonToParametersString for the format.
        /// </summary>
        public string ParametersString
        {
            get
            {
                return JsonToParametersString(m_ParametersJson);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears only the time and started flag; name, id and parameters stay.
        /// </summary>
        public void Reset()
        {
            m_AccumulatedTime = 0;
            m_IsStarted = false;
        }

        /// <summary>
        /// Start(false) resumes: a timer stopped at 4.0 seconds continues from 4.0, while Start()
        /// begins again from 0.
        /// </summary>
        public void Start(bool reset = true)
        {
            if (reset)
            {
                Reset();
            }
            
            m_IsStarted = true;
        }

        public void Stop()
        {
            m_IsStarted = false;
        }

        /// <summary>
        /// Time.deltaTime is the current frame's duration, so one call per frame is needed: two
        /// calls count the frame twice and a skipped frame is lost. PauseManager.Instance is read
        /// only when the pause flag is set, because the &amp;&amp; stops evaluation early.
        /// </summary>
        public void Update()
        {
            if (m_IsStarted
                && !(m_IsHandlingPauseManager && PauseManager.Instance.IsPaused))
            {
                m_AccumulatedTime += Time.deltaTime;
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// The time goes in as a boxed float; IsStarted is not included.
        /// </summary>
        public Hashtable ToHashtable()
        {
            return new Hashtable()
            {
                { SERIALIZED_NAME_KEY, m_EventName },
                { SERIALIZED_TIME_KEY, m_AccumulatedTime },
                { SERIALIZED_PARAMETERS_KEY, m_ParametersJson },
                { SERIALIZED_ID_KEY, m_EventId }
            };
        }

        /// <summary>
        /// Keys missing from the table keep the current field values, and the started flag is left
        /// as it was. Convert.ToSingle takes whatever numeric type the time came back as, while the
        /// "as string" casts turn non-string entries into null.
        /// </summary>
        public void FromHashtable(Hashtable hashtable)
        {
            if (hashtable != null)
            {
                if (hashtable.ContainsKey(SERIALIZED_NAME_KEY))
                {
                    m_EventName = hashtable[SERIALIZED_NAME_KEY] as string;
                }
                if (hashtable.ContainsKey(SERIALIZED_TIME_KEY))
                {
                    m_AccumulatedTime = Convert.ToSingle(hashtable[SERIALIZED_TIME_KEY]);
                }
                if (hashtable.ContainsKey(SERIALIZED_PARAMETERS_KEY))
                {
                    m_ParametersJson = hashtable[SERIALIZED_PARAMETERS_KEY] as string;
                }
                if (hashtable.ContainsKey(SERIALIZED_ID_KEY))
                {
                    m_EventId = hashtable[SERIALIZED_ID_KEY] as string;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Null or empty JSON returns an empty dictionary without decoding; JSON that is not an
        /// object decodes to a null hashtable and also yields an empty dictionary.
        /// </summary>
        private Dictionary<string, string> GetParametersDictionary(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return new Dictionary<string, string>();
            }

            Hashtable hashtable = BudgeJson.jsonDecode(json) as Hashtable;
            return HashtableToDictionary<string, string>(hashtable);
        }

        /// <summary>
        /// Entries whose key or value is null after the cast are left out.
        /// </summary>
        private Dictionary<TKey, TValue> HashtableToDictionary<TKey, TValue>(Hashtable hashtable)
        {
            var dictionary = new Dictionary<TKey, TValue>();
            if (hashtable == null)
            {
                return dictionary;
            }
            foreach (DictionaryEntry entry in hashtable)
            {
                var key = (TKey)entry.Key;
                var value = (TValue)entry.Value;
                if (key != null
                    && value != null)
                {
                    dictionary[key] = value;
                }
            }
            return dictionary;
        }

        /// <summary>
        /// For example, {"b":"2","a":"1","EVENT_ID":"x"} becomes "a: 1; b: 2", sorted by key with
        /// the default string comparer and with the id key skipped. A non-string value prints as an
        /// empty string.
        /// </summary>
        private string JsonToParametersString(string jsonString)
        {
            Hashtable hashtable = BudgeJson.jsonDecode(jsonString) as Hashtable;
            if (hashtable == null)
            {
                return string.Empty;
            }

            // Sort the hashtable alphabetically.
            SortedDictionary<string, string> sortedDictionary = new SortedDictionary<string, string>();
            foreach (string key in hashtable.Keys)
            {
                sortedDictionary[key] = hashtable[key] as string;
            }

            // Return the dictionary as a string.
            string parametersString = string.Empty;
            foreach (string key in sortedDictionary.Keys)
            {
                if (key == SERIALIZED_ID_KEY)
                {
                    continue;
                }

                string value = sortedDictionary[key];
                parametersString += string.Format("{0}: {1}{2}", key, value, PARAMETERS_STRING_DELIMITER);
            }

            // Removes the trailing delimiter; when nothing was appended the length is 0 and the
            // guard skips the trim.
            if (parametersString.Length >= PARAMETERS_STRING_DELIMITER.Length)
            {
                parametersString = parametersString.Substring(0, parametersString.Length - PARAMETERS_STRING_DELIMITER.Length);
            }
            return parametersString;
        }

        #endregion
    }
}
