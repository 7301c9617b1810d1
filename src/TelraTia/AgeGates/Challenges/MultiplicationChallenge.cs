using System;
using UnityEngine;

namespace TelraTia.AgeGates.Challenges
{
    public class MultiplicationChallenge : AgeGateChallenge
    {
        public const string NAME = "MULTIPLICATION";

        private const int MAX_GENERATION_LOOP = 200;

        private static class LocalizationKeys
        {
            public const string TITLE = "AGEGATE_MULTIPLICATION";
        }

        /// <summary>
        /// Possible products run from 4 (2 x 2) to 90 (9 x 10), so the answer is one or two digits.
        /// All 14 products are distinct.
        /// </summary>
        private static readonly int[] EQUATION_PART1 = { 2, 3, 4, 6, 7, 8, 9 };
        private static readonly int[] EQUATION_PART2 = { 2, 10 };

        private string m_Answer;

        public override void Attempt(string value, Action<eResponse> responseCallback)
        {
            // A reply with a different length from the answer is ignored without using an attempt.
            // For example, "9" is ignored when the answer is "18".
            if (!string.IsNullOrEmpty(m_Answer) &&
                !string.IsNullOrEmpty(value) &&
                value.Length == m_Answer.Length)
            {
                base.Attempt(value, responseCallback);
            }
        }

        public override void Reset()
        {
            string results = string.Empty;
            int count = 0;
            int num1;
            int num2;

            // Generate a number for each part of a two part multiplication question that is not the same as the already given question.
            do
            {
                num1 = EQUATION_PART1[UnityEngine.Random.Range(0, EQUATION_PART1.Length)];
                num2 = EQUATION_PART2[UnityEngine.Random.Range(0, EQUATION_PART2.Length)];
                results = (num1 * num2).ToString();
                ++count;
            }
            while (results.Equals(m_Answer) && count < MAX_GENERATION_LOOP);

            // Randomly re-order the equation parts.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                int store = num1;
                num1 = num2;
                num2 = store;
            }

            m_Answer = results;
            m_Prompt = string.Format("{0} x {1} = ?", num1, num2);
            m_Title = GetLocalizedString(LocalizationKeys.TITLE);
        }

        public override bool IsValidResponse(string input)
        {
            return input == m_Answer;
        }
    }
}
