/*
 * Serializable group of three colors, base, highlight and outline, stored as Color32 so they can
 * be edited in the inspector. The constructor takes Color values, which Unity converts to Color32
 * when they are assigned.
 */
using System;
using UnityEngine;

namespace TelraTia.BelnoTra.Styles
{
    [Serializable]
    public class GrayscaleColorBlock
    {
        #region FIELDS
        [SerializeField]
        Color32 m_BaseColor;
        [SerializeField]
        Color32 m_HighlightColor;
        [SerializeField]
        Color32 m_OutlineColor;

        /// <summary>
        /// DefaultColorBlock returns this single all-white object to every caller, so changing a
        /// color on it changes it for all of them.
        /// </summary>
        static readonly GrayscaleColorBlock DEFAULT_COLOR_BLOCK = new GrayscaleColorBlock(Color.white, Color.white, Color.white);
        #endregion

        #region CONSTRUCTORS
        public GrayscaleColorBlock(Color baseColor, Color highlightColor, Color outlineColor)
        {
            m_BaseColor = baseColor;
            m_HighlightColor = highlightColor;
            m_OutlineColor = outlineColor;
        }
        #endregion

        #region PUBLIC_PROPERTIES
        public static GrayscaleColorBlock DefaultColorBlock { get { return DEFAULT_COLOR_BLOCK; } }
        public Color32 BaseColor { get { return m_BaseColor; } set { m_BaseColor = value; } }
        public Color32 HighlightColor { get { return m_HighlightColor; } set { m_HighlightColor = value; } }
        public Color32 OutlineColor { get { return m_OutlineColor; } set { m_OutlineColor = value; } }
        #endregion
    }
}
