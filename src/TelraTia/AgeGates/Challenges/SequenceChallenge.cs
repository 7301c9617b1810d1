using System;
using System.Text;

namespace TelraTia.AgeGates.Challenges
{
    /// <summary>
    /// The default gate: three digits spelled out as words in the player's language ("seven,
    /// two, four"), which the player types on the keypad ("724"). A reader can answer; a child
    /// who only knows digits cannot.
    /// </summary>
    public class SequenceChallenge : AgeGateChallenge
    {
        private const int SEQUENCE_LENGTH = 3;

        private const int MAX_GENERATION_LOOP = 200;

        private static class LocalizationKeys
        {
            public const string TITLE = "AGEGATE_SEQUENCE";
            public const string NUMBER = "AGEGATE_NUMBER_{0}";
        }

        private string m_Answer;

        /// <summary>
        /// Input shorter than the answer is ignored without using an attempt.
        /// </summary>
        public override void Attempt(string value, Action<eResponse> responseCallback)
        {
            if (!string.IsNullOrEmpty(m_Answer) &&
                !string.IsNullOrEmpty(value) &&
                value.Length == m_Answer.Length)
            {
                base.Attempt(value, responseCallback);
            }
        }

        /// <summary>
        /// Draws a sequence other than the one just asked.
        /// </summary>
        public override void Reset()
        {
            string answer;
            int count = 0;
            StringBuilder prompt = new StringBuilder();

            do
            {
                answer = string.Empty;
                for (int i = 0; i < SEQUENCE_LENGTH; i++)
                {
                    answer += UnityEngine.Random.Range(0, 10).ToString();
                }
                ++count;
            }
            while (answer == m_Answer && count < MAX_GENERATION_LOOP);

            foreach (char digit in answer)
            {
                if (prompt.Length > 0)
                {
                    prompt.Append(", ");
                }
                prompt.Append(GetLocalizedString(string.Format(LocalizationKeys.NUMBER, digit)));
            }

            m_Answer = answer;
            m_Prompt = prompt.ToString();
            m_Title = GetLocalizedString(LocalizationKeys.TITLE);
        }

        public override bool IsValidResponse(string input)
        {
            return input == m_Answer;
        }
    }
}
