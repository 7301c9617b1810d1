using System.Collections;
using System.Collections.Generic;

namespace TelraTia.Settings.Help.JSON
{
    /// <summary>
    /// A "How to play" entry of the help configuration: {"Platforms": [...], "Question": "...",
    /// "Answer": "..."}.
    /// </summary>
    public class QuestionAnswerPair
    {
        private readonly List<string> m_Platforms;
        private readonly string m_Question;
        private readonly string m_Answer;

        public QuestionAnswerPair(Hashtable json)
        {
            ArrayList platforms = json["Platforms"] as ArrayList;
            m_Platforms = platforms == null ? null : new List<string>((string[])platforms.ToArray(typeof(string)));
            m_Question = json["Question"] as string;
            m_Answer = json["Answer"] as string;
        }

        /// <summary>
        /// The platforms the entry is for; null when not given.
        /// </summary>
        public List<string> Platforms { get { return m_Platforms; } }

        public string Question { get { return m_Question; } }

        public string Answer { get { return m_Answer; } }
    }
}
