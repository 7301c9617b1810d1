/*
 * Turns a per-key progress level into a float. It picks an equation string from level ranges,
 * fills in its tokens and hands it to MathEvaluator. Equations and per-key default values come
 * either from AddEquation and SetDefaultValue or from an XML resource read by LoadEquationFile,
 * which first wipes all three tables. GetValue asks FindEquation for the equation covering a
 * level, and FindEquation relies on each key's list being sorted by starting level. GetValue
 * resolves references to other levels by calling itself and caches every computed level until
 * ClearEquations or another load.
 */
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;
using TelraTia.Math;

namespace TelraTia
{
    public class ProgressionCalculator
    {
        /// <summary>
        /// One equation's level span: the inclusive range startingAt..endingAt, or startingAt
        /// upward when isToInfinity is set, in which case FindEquation never reads endingAt.
        /// </summary>
        private struct sEquationData
        {
            public int startingAt; //The progress level here
            public int endingAt; //The progress level here
            public bool isToInfinity; //Is this equation applied from the startingAt(number) going to infinity?
            public string equation; //The progress value equation
        }

        /// <summary>
        /// Per-key base value, returned for negative levels and for levels no equation covers, and
        /// put in place of the token default. GetValue reads it on every uncached call, so a key
        /// with no entry here throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, float> m_DefaultValues = new Dictionary<string, float>();
        /// <summary>
        /// Per-key equations, kept sorted by startingAt so FindEquation can stop its scan early.
        /// </summary>
        private Dictionary<string, List<sEquationData>> m_Equations = new Dictionary<string, List<sEquationData>>();
        /// <summary>
        /// Computed values by key and level, so chains of prev or eval references work out each
        /// level only once.
        /// </summary>
        private Dictionary<string, Dictionary<int, float>> m_PreCalculatedValues = new Dictionary<string, Dictionary<int, float>>();

        public void SetDefaultValue(string key, float val)
        {
            m_DefaultValues[key] = val;
        }

        public void ClearEquations(bool doClearDefaultValue = true)
        {
            // Cached values are dropped together with the equations, so no result outlives the
            // equations it came from. Pass false to keep defaults set by SetDefaultValue before
            // adding equations by hand.
            if (doClearDefaultValue == true)
            {
                m_DefaultValues.Clear();
            }
            m_Equations.Clear();
            m_PreCalculatedValues.Clear();
        }
        public void AddEquation(string key, int at, string equation)
        {
            // A single-level equation: the range starts and ends at the same level.
            AddEquation(key, at, at, equation);
        }
        public void AddEquation(string key, int startingAt, int endingAt, string equation)
        {
            if (m_Equations.ContainsKey(key) == false)
            {
                m_Equations[key] = new List<sEquationData>();
            }

            sEquationData eq = new sEquationData();
            eq.startingAt = startingAt;
            // A negative or backwards end makes the range open-ended, e.g. AddEquation("hp", 5,
            // -1, eq) covers level 5 and every level above it.
            if (endingAt < 0 || endingAt < startingAt)
            {
                eq.isToInfinity = true;
            }
            else
            {
                eq.isToInfinity = false;
                eq.endingAt = endingAt;
            }
            eq.equation = equation;

            m_Equations[key].Add(eq);
            // Re-sorting after every add keeps the order FindEquation depends on, whatever order
            // the equations arrive in.
            m_Equations[key].Sort((p1, p2) => p1.startingAt.CompareTo(p2.startingAt));
        }
        /// <summary>
        /// Replaces all data with an XML TextAsset loaded from a Resources path. The attributes of
        /// the default element become default values, and the calcul children of each progression
        /// element become that key's equation list.
        /// </summary>
        public void LoadEquationFile(string xmlFilePath)
        {
            //Clearing all the old data
            ClearEquations();

            //Loading the resource
            TextAsset cText = Resources.Load(xmlFilePath) as TextAsset;

            //Parsing xml here
            var cParser = new SecurityParser();
            cParser.LoadXml(cText.text);

            var cSecurityElement = cParser.ToXml();

            //Parsing defaultFormulas
            var progressDefaultsElement = cSecurityElement.SearchForChildByTag("default");

            var attributes = progressDefaultsElement.Attributes;
            var attributesIter = attributes.GetEnumerator();

            while (attributesIter.MoveNext())
            {
                // Values are parsed with the invariant culture, so "1.5" reads as one and a half
                // whatever the device locale.
                m_DefaultValues.Add((string)attributesIter.Key, float.Parse((string)attributesIter.Value, System.Globalization.CultureInfo.InvariantCulture));
            }

            //Getting the progressions from the file
            var progressEles = cSecurityElement.GetElementsByTagName("progression");

            //Checking if something was actually found
            if (progressEles != null)
            {
                foreach (SecurityElement progressEle in progressEles)
                {
                    var progressKey = progressEle.Attribute("key");

                    var calculs = progressEle.GetElementsByTagName("calcul");

                    if (calculs != null)
                    {
                        List<sEquationData> lEquationDatas = new List<sEquationData>();
                        foreach (SecurityElement calcul in calculs)
                        {
                            sEquationData ped = new sEquationData();

                            var from = calcul.Attribute("from");
                            //If from was found, it means to specifies a range
                            if (from != null)
                            {
                                // A from attribute gives a range; leaving out to, or setting it to
                                // inf, makes the range open-ended.
                                ped.startingAt = int.Parse(from);

                                var to = calcul.Attribute("to");
                                if (to == "inf" || to == null)
                                {
                                    ped.endingAt = 0;
                                    ped.isToInfinity = true;
                                }
                                else
                                {
                                    ped.isToInfinity = false;
                                    ped.endingAt = int.Parse(to);
                                }
                            }
                            else
                            {
                                var at = calcul.Attribute("at");
                                if (at != null)
                                {
                                    ped.startingAt = int.Parse(at);
                                    ped.endingAt = ped.startingAt;
                                }
                                else
                                {
                                    // With neither from nor at, startingAt and endingAt stay 0 and
                                    // the entry is still added, so it acts as an equation for
                                    // level 0 only.
                                    Debug.LogError("Error Parsing the progression equation! From, to or at is not specified!!!");
                                }
                            }

                            //Getting the progression equation
                            ped.equation = calcul.Attribute("equation");

                            if (ped.equation == null)
                            {
                                Debug.LogError("ProgressionCalculator.LoadEquationFile(): No equation was defined in " + progressKey + " progressions!");
                            }

                            //Adding the equation here
                            lEquationDatas.Add(ped);
                        }

                        //Sorting it
                        lEquationDatas.Sort((p1, p2) => p1.startingAt.CompareTo(p2.startingAt));

                        //Adding to the dictionary here!
                        m_Equations.Add(progressKey, lEquationDatas);
                    }
                }
            }
        }

        /// <summary>
        /// Tokens are filled in this order: default with the key's default, index with the level,
        /// prev with the value at level-1 (0 at level 0), then each eval(n) with the value at level
        /// n. Since prev and eval recurse through GetValue, those levels are computed and cached
        /// first. Example: default 10, an at=0 equation "default" and a from=1 equation "prev * 2"
        /// give level 0 = 10, level 1 = 20 and level 2 = 40.
        /// </summary>
        public float GetValue(string key, int progressLevel)
        {
            //Just return the values in default file
            if(progressLevel < 0)
            {
                // Negative levels skip the equations and are not cached.
                return m_DefaultValues[key];
            }

            //Something here has pre-calculated!
            if(m_PreCalculatedValues.ContainsKey(key) && m_PreCalculatedValues[key].ContainsKey(progressLevel))
            {
                return m_PreCalculatedValues[key][progressLevel];
            }

            string equation = FindEquation(key, progressLevel);
            float value;
            // When no equation covers the level, it falls back to the default value, which is
            // cached like a computed one.
            if(equation == string.Empty)
            {
                value = m_DefaultValues[key];
            }
            else
            {
                equation = equation.Replace("default", m_DefaultValues[key].ToString());
                equation = equation.Replace("index", progressLevel.ToString());

                if (equation.Contains("prev") == true)
                {
                    float prevValuePLevel = 0;
                    if (progressLevel - 1 >= 0)
                    {
                        prevValuePLevel = GetValue(key, progressLevel - 1);
                    }

                    equation = equation.Replace("prev", prevValuePLevel.ToString());
                }

                // Each pass takes the first eval( tag, reads the integer up to the next closing
                // parenthesis and replaces every copy of that exact tag, so repeated copies of
                // eval(3) are resolved in one pass.
                while (equation.Contains("eval(") == true)
                {
                    //Get the index from eval tag
                    int evalStart = equation.IndexOf("eval(");
                    int endParenth = equation.IndexOf(')', evalStart);

                    string evalTag = equation.Substring(evalStart, (endParenth - evalStart) + 1);
                    int pIndex = evalTag.IndexOf('(');

                    int otherPLevel = int.Parse(evalTag.Substring(pIndex + 1, evalTag.IndexOf(')') - pIndex - 1));

                    float otherValue = 0;
                    // A reference to the level being computed would recurse without end, so it is
                    // logged and replaced by 0.
                    if(otherPLevel != progressLevel)
                    {
                        otherValue = GetValue(key, otherPLevel);
                    }
                    else
                    {
                        Debug.LogError("You can't evaluate the value of index: " + otherPLevel + " while already evaluating it! This is an Infinite loop! Value will be 0.");
                    }

                    equation = equation.Replace(evalTag, otherValue.ToString());
                }

                // The fully substituted string, e.g. "20 * 2", is left to MathEvaluator to
                // compute.
                value = MathEvaluator.EvaluateEquation(equation);
            }

            if(m_PreCalculatedValues.ContainsKey(key) == false)
            {
                m_PreCalculatedValues[key] = new Dictionary<int, float>();
            }
            m_PreCalculatedValues[key][progressLevel] = value;

            return value;
        }

        /// <summary>
        /// Walks the sorted list. An entry starting exactly at the level wins at once, and an entry
        /// starting above the level ends the scan; otherwise an entry whose range covers the level
        /// is taken, and a later covering entry replaces it. Example with entries at=0, from=1 to
        /// inf and at=5: level 5 gets the at=5 equation, while level 7 gets the from=1 one because
        /// at=5 ends at 5. Returns string.Empty when nothing matches or the key has no equations.
        /// </summary>
        string FindEquation(string key, int progressLevel)
        {
            string equation = string.Empty;
            if(m_Equations.ContainsKey(key) == true)
            {
                foreach(sEquationData ped in m_Equations[key])
                {
                    if(progressLevel == ped.startingAt)
                    {
                        equation = ped.equation;
                        break;
                    }
                    else if(progressLevel <= ped.startingAt)
                    {
                        break;
                    }
                    else
                    {
                        if (ped.isToInfinity == true || progressLevel <= ped.endingAt)
                        {
                            equation = ped.equation;
                        }                   
                    }
                }
            }
            return equation;
        }
    }
}
