using System.Collections;
using TelraTia.Utilities.DeepLinks;
using TelraTia.JsonUtilities;
using UnityEngine;
using static Debudge;

namespace TelraTia.Utilities.DeepLinks
{
    /// <summary>
    /// The manager to subscribe to deep links.
    /// </summary>
    public class DeepLinkManager : SingletonComponent<DeepLinkManager>
    {
        const string DEBUG_TAG = "DeepLinkManager";
        const string URL_KEY = "url";
        bool m_IsInitialized;

        /// <summary>
        /// Makes the manager, which listens for the links the OS opens the app with, once the
        /// first scene is loaded.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
        private static void PrewarmDeepLinkManager()
        {
            PrewarmInstance();
        }
            
        protected override void Initialize()
        {
            base.Initialize();
            // Initialize can run more than once; the flag keeps the listener from being set and
            // handlers from being loaded twice.
            if (!m_IsInitialized)
            {
                NativeApp.SetListener(this);
                DeepLinkHandler.Load();
                m_IsInitialized = true;
            }
        }
            
        /// <summary>
        /// Opens the URI.
        /// </summary>
        /// <param name="uri">The URI to open.</param>
        public void OpenUri(string uri)
        {
            OnOpenUrl(uri);
        }

        /// <summary>
        /// A payload may be either a plain URI or a JSON object whose "url" field holds the real
        /// URI.
        /// </summary>
        void OnOpenUrl(string uri)
        {
            // Null or empty links are dropped without reaching any handler.
            if (!string.IsNullOrEmpty(uri))
            {
                // If the text does not decode to a JSON object, the cast yields null and the raw
                // string is routed as given.
                var hash = BudgeJson.jsonDecode(uri) as Hashtable;
                if (hash != null && hash.ContainsKey(URL_KEY))
                {
                    uri = hash[URL_KEY].ToString();
                }
                
                DeepLinkHandler.HandleUri(uri);
            }
        }
    }
}
