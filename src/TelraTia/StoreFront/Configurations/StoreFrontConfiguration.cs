/*
 * Holds three storefront display flags as a ScriptableObject singleton whose values can be
 * replaced from remote JSON. Before the first scene loads, OnApplicationLaunch creates the single
 * instance and calls Load on it. After that, OnSwrveUpdatedJsonFile reads the object stored under
 * the "StoreFront" key. Each flag changes only when its key is present in that object, so a
 * payload that lists only some keys leaves the others as they were. Until any update arrives, the
 * flags hold the values in Defaults.
 */
using System.Collections;
using TelraTia.Configurations;
using TelraTia.JsonUtilities;
using UnityEngine;

namespace TelraTia.StoreFront.Configurations
{
    [CreateAssetMenu(fileName = "StoreFrontConfiguration",
        menuName = "ScriptableObjects/StoreFront/StoreFrontConfiguration",
        order = 0)]
    public class StoreFrontConfiguration : SwrveDynamicConfiguration
    {
        #region Data Members

        /// <summary>
        /// Stays null until OnApplicationLaunch runs, so Instance returns null before that point.
        /// </summary>
        private static StoreFrontConfiguration m_Instance = null;

        [SerializeField]
        [Tooltip("Flag indicating whether or not an AgeGate is required.")]
        [ReadOnly]
        private bool m_ShouldDisplayAgeGate = Defaults.SHOULD_DISPLAY_AGE_GATE;

        [SerializeField]
        [Tooltip("Flag indicating whether or not prices should be displayed.")]
        [ReadOnly]
        private bool m_ShouldDisplayPrices = Defaults.SHOULD_DISPLAY_PRICES;

        [SerializeField]
        [Tooltip("Flag indicating whether or not sale tags should be displayed.")]
        [ReadOnly]
        private bool m_ShouldDisplaySaleTags = Defaults.SHOULD_DISPLAY_SALE_TAGS;

        #endregion Data Members

        #region Properties

        public static StoreFrontConfiguration Instance
        {
            get { return m_Instance; }
        }

        public bool ShouldDisplayAgeGate
        {
            get { return m_ShouldDisplayAgeGate; }
        }

        public bool ShouldDisplayPrices
        {
            get { return m_ShouldDisplayPrices; }
        }

        public bool ShouldDisplaySaleTags
        {
            get { return m_ShouldDisplaySaleTags; }
        }

        protected override string Key
        {
            get { return Keys.ROOT; }
        }

        #endregion Properties

        #region Methods

        protected override void OnSwrveUpdatedJsonFile(JSONFile jsonFile)
        {
            if ((null != jsonFile) && jsonFile.ContainsKey(Keys.ROOT))
            {
                // The cast gives null when the "StoreFront" value is not a JSON object, and the
                // flags are then left unchanged.
                Hashtable root = jsonFile.GetObjectValue(Keys.ROOT) as Hashtable;
                if (null != root)
                {
                    // The current value is passed as the fallback, so a key that is missing from
                    // the payload keeps whatever was loaded or set before.
                    m_ShouldDisplayAgeGate =
                        root.GetValue<bool>(Keys.SHOULD_DISPLAY_AGE_GATE, m_ShouldDisplayAgeGate);
                    m_ShouldDisplaySaleTags =
                        root.GetValue<bool>(Keys.SHOULD_DISPLAY_SALE_TAGS, m_ShouldDisplaySaleTags);
                    m_ShouldDisplayPrices =
                        root.GetValue<bool>(Keys.SHOULD_DISPLAY_PRICES, m_ShouldDisplayPrices);
                }
            }
        }

        /// <summary>
        /// BeforeSceneLoad runs this before the first scene's objects awake, so their Awake methods
        /// can already read Instance.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void OnApplicationLaunch()
        {
            if (null == m_Instance)
            {
                m_Instance = Create<StoreFrontConfiguration>();
                m_Instance.Load();
            }
        }

        #endregion Methods

        #region Structs

        /// <summary>
        /// Before any remote update, the age gate and prices are shown and sale tags are hidden.
        /// </summary>
        private static class Defaults
        {
            #region Constants

            public const bool SHOULD_DISPLAY_AGE_GATE = true;
            public const bool SHOULD_DISPLAY_PRICES = true;
            public const bool SHOULD_DISPLAY_SALE_TAGS = false;

            #endregion Constants
        }

        /// <summary>
        /// The key strings have to match the JSON field names exactly, and ROOT is also the value
        /// the Key property returns.
        /// </summary>
        private static class Keys
        {
            #region Constants

            public const string ROOT = "StoreFront";
            public const string SHOULD_DISPLAY_AGE_GATE = "ShouldDisplayAgeGate";
            public const string SHOULD_DISPLAY_PRICES = "ShouldDisplayPrices";
            public const string SHOULD_DISPLAY_SALE_TAGS = "ShouldDisplaySaleTags";

            #endregion Constants
        }

        #endregion Structs
    }
}
