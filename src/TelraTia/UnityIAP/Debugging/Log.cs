using System;
using UnityEngine;

namespace TelraTia.UnityIAP.Debugging
{
    /// <summary>
    /// The store's log: a message reaches the Unity console only if its severity is in the mask.
    /// </summary>
    public static class Log
    {
        [Flags]
        public enum eSeverity
        {
            NONE = 0,
            INFO = 1,
            WARNING = 2,
            ERROR = 4,
            ANY = INFO | WARNING | ERROR
        }

        private static eSeverity m_SeverityMask = eSeverity.ANY;

        /// <summary>
        /// The severities that are logged.
        /// </summary>
        public static eSeverity SeverityMask
        {
            set { m_SeverityMask = value; }
        }

        public static void Info(string message)
        {
            if ((m_SeverityMask & eSeverity.INFO) != 0)
            {
                Debug.Log(message);
            }
        }

        public static void Warning(string message)
        {
            if ((m_SeverityMask & eSeverity.WARNING) != 0)
            {
                Debug.LogWarning(message);
            }
        }
    }
}
