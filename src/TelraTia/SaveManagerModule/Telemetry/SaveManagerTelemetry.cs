/*
 * Turns save-file failures and update results into string parameter maps tagged with their event
 * type, and passes them to AlraRa.LogDebug under the caller's log type. A general exception
 * becomes a single text entry, while a signature mismatch becomes base64 signature fields plus the
 * signed data.
 */
using System;
using System.Collections.Generic;

namespace TelraTia.SaveManagerModule.Telemetry
{
    public static class SaveManagerTelemetry
    {
        public enum eEventType
        {
            MISMATCHED_HASH,
            MISMATCHED_LEGACY_HASH,
            HASH_WRITE_EXCEPTION,
            SAVE_FILE_WRITE_EXCEPTION,
            HASH_READ_EXCEPTION,
            SAVE_FILE_READ_EXCEPTION,
            MODULE_UPDATE_SUCCESS,
            MODULE_UPDATE_FAILURE,
            LEGACY_LOADING_FAILURE
        }

        /// <summary>
        /// Always reported as MISMATCHED_HASH. A null exception still sends the event, with only
        /// eventType, and each null field is sent as the text "null".
        /// </summary>
        public static void SendException(string logType, InvalidSignatureException exception)
        {
            var Parameters = new Dictionary<string, string>();

            if(null != exception)
            {
                var signature = exception.Signature;
                var expected = exception.ExpectedSignature;

                Parameters["expectedSignature"] = (null != expected) ? Convert.ToBase64String(expected) : "null";
                Parameters["signature"] = (null != signature) ? Convert.ToBase64String(signature) : "null";
                Parameters["signedData"] = exception.SignedData ?? "null";
            }

            SendEvent(logType, eEventType.MISMATCHED_HASH, Parameters);
        }

        /// <summary>
        /// The exception must not be null, since its ToString() runs before anything is logged or
        /// sent.
        /// </summary>
        public static void SendException(string logType, eEventType eventType, Exception exception)
        {
            var Parameters = new Dictionary<string, string>();
            Parameters.Add("EXCEPTION", exception.ToString());

            LogException(logType, exception);
            SendEvent(logType, eventType, Parameters);
        }

        public static void SendEvent(string logType, eEventType eventType, Dictionary<string, string> parameters = null)
        {
            if(null == parameters)
            {
                parameters = new Dictionary<string, string>();
            }
            // This is set last, so an eventType entry already in the caller's map is replaced, and
            // the caller's dictionary is changed in place.
            parameters["eventType"] = eventType.ToString();
            AlraRa.LogDebug(logType, parameters);
        }

        private static void LogException(string logType, Exception exception)
        {
        }
    }
}
