/*
 * Defines the common flow for an age gate question. Subclasses set the title, prompt and expected
 * answer in Reset and judge input in IsValidResponse, while Attempt turns each judgement into a
 * SUCCESS, RETRY or FAIL callback and counts the wrong answers. The constructor calls Reset, so
 * Reset runs before any subclass constructor body.
 */
using System;

namespace TelraTia.AgeGates.Challenges
{
    public abstract class AgeGateChallenge
    {
        private const string DEBUG_TAG = "AgeGate";

        public enum eResponse
        {
            NONE,
            FAIL,
            SUCCESS,
            RETRY,
        }

        protected int m_AttemptsCount;
        protected string m_Prompt;
        protected string m_Title;

        public AgeGateChallenge() { Reset(); }

        public abstract void Reset();

        public abstract bool IsValidResponse(string input);

        public int AttemptsCount
        {
            get { return m_AttemptsCount; }
            set { m_AttemptsCount = value; }
        }

        protected int m_MaxRetryCount = 2;
        public virtual int MaxRetryCount
        {
            get { return m_MaxRetryCount; }
            set { m_MaxRetryCount = value; }
        }

        public string Prompt { get { return m_Prompt; } }

        public string Title { get { return m_Title; } }

        /// <summary>
        /// A correct answer reports SUCCESS and leaves the counter alone. Each wrong answer adds
        /// one and reports FAIL once the count reaches MaxRetryCount. With the default of 2, the
        /// first miss gives RETRY and the second gives FAIL. The counter is not cleared here;
        /// callers can set it through AttemptsCount.
        /// </summary>
        public virtual void Attempt(string value, Action<eResponse> responseCallback)
        {
            eResponse response;

            if (IsValidResponse(value))
            {
                response = eResponse.SUCCESS;
            }
            else
            {
                m_AttemptsCount++;

                if (m_AttemptsCount >= MaxRetryCount)
                {
                    response = eResponse.FAIL;
                }
                else
                {
                    response = eResponse.RETRY;
                }
            }

            if (response != eResponse.NONE)
            {
                if (responseCallback != null)
                {
                    responseCallback(response);
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no localization manager instance exists or when the key is
        /// null or empty.
        /// </summary>
        protected static string GetLocalizedString(string key)
        {
            string result = string.Empty;

            if (!LocalizationManager.IsInstanceNull &&
                !string.IsNullOrEmpty(key))
            {
                result = LocalizationManager.Instance.GetLocalizedString(key);
            }

            return result;
        }
    }
}
