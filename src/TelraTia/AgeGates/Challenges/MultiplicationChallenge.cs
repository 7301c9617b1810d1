/*
 * An age gate that shows a random product of one factor from each table, in random order, and
 * accepts only the exact product as text. Each Reset draws a new question and avoids repeating the
 * previous answer.
 */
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

        private static readonly int[] EQUATION_PART1 = { 2, 3, 4, 6, 7, 8, 9 };
        private static readonly int[] EQUATION_PART2 = { 2, 10 };

        private string m_Answer;

        public override void Attempt(string value, Action<eResponse> responseCallback)
        {
            // Input is passed to the base only when a question exists and the input is as long as
            // the answer, for example two characters for 70. Any other input gives no callback and
            // no counted attempt.
            if (!string.IsNullOrEmpty(m_Answer) &&
                !string.IsNullOrEmpty(value) &&
                value.Length == m_Answer.Length)
            {
                base.Attempt(value, responseCallback);
            }
        }

        public override void Reset()
        {
            string answer = string.Empty;
            int count = 0;
            int firstFactor;
            int secondFactor;

            // Generate a number for each part of a two part multiplication question that is not the same as the already given question.
            do
            {
                firstFactor = EQUATION_PART1[UnityEngine.Random.Range(0, EQUATION_PART1.Length)];
                secondFactor = EQUATION_PART2[UnityEngine.Random.Range(0, EQUATION_PART2.Length)];
                answer = (firstFactor * secondFactor).ToString();
                ++count;
            }
            while (answer.Equals(m_Answer) && count < MAX_GENERATION_LOOP);

            // Randomly re-order the equation parts.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                int swap = firstFactor;
                firstFactor = secondFactor;
                secondFactor = swap;
            }

            m_Answer = answer;
            m_Prompt = string.Format("{0} x {1} = ?", firstFactor, secondFactor);
            m_Title = GetLocalizedString(LocalizationKeys.TITLE);
        }

        public override bool IsValidResponse(string input)
        {
            return input == m_Answer;
        }
    }
}
