using System.Reflection;
using UnityEngine;

namespace TelraTia
{
    /// <summary>
    /// The base class for a generic singleton. An instance of this type will not be destroyed automatically between scene loads.
    /// This means you can be sure the instance of is always active unless the application exits or the end of this 
    /// singletons lifecycle is otherwise specified (via the static methods in this class).
    /// </summary>
    /// <typeparam name="T">The type of this singletons derived class.</typeparam>
    public abstract class ScriptableSingleton<T>
        : ScriptableObject
        where T : ScriptableObject
    {
        /// <summary>
        /// Static per closed generic type, so each T keeps its own instance.
        /// </summary>
        private static T m_Instance = null; // The singleton instance.

        private const string BASE_RESOURCE_ASSETS_PATH = "Assets/Resources";

        /// <summary>
        /// Retrieves the singleton instance using the instance lifecycle described in the summary at the top of this class.
        /// </summary>
        public static T Instance
        {
            get
            {
                return GetInstance();
            }
        }

        /// <summary>
        /// Returns true if the singleton instance is null.
        /// </summary>
        public static bool IsInstanceNull
        {
            get
            {
                return m_Instance == null;
            }
        }

        /// <summary>
        /// Custom Unity.Destroy implementation to release the singleton instance.
        /// </summary>
        private void OnDestroy()
        {
            // Clearing this makes the next access load the asset again from Resources.
            m_Instance = null;
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        private static T GetInstance()
        {
            // A failed load leaves this null, so each access tries again.
            if (m_Instance == null)
            {
                var resourcePath = GetResourcePath();
                m_Instance = Resources.Load<T>(resourcePath);
            }

            return m_Instance;
        }

        /// <summary>
        /// Gets the resource path for the singleton instance.
        /// </summary>
        /// <returns></returns>
        private static string GetResourcePath()
        {
            var type = typeof(T);
            // Passing true also returns attributes inherited from base classes, and the first
            // ResourcePathAttribute found wins. Without one, the path is null.
            var attributes = type.GetCustomAttributes(true);

            foreach (var attribute in attributes)
            {
                if (attribute is ResourcePathAttribute)
                {
                    var info = attribute as ResourcePathAttribute;
                    return info.Path;
                }
            }

            // Invalid...
            return null;
        }

        /// <summary>
        /// Initializes the singleton instance.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        static void OnApplicationLaunch()
        {
            m_Instance = GetInstance();
        }
    }
}
