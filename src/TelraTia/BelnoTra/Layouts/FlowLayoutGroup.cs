/*
 * Lays out children left to right in rows, starting a new row when the next child's preferred
 * width would pass the padded inner width. SetLayout does the wrapping in every pass: the vertical
 * input pass only measures the height, and the positioning passes hand each finished row, gathered
 * in the shared m_RowList, to LayoutRow. The measured height is stored for middle alignment, so
 * the positioning passes depend on that input pass running first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Layouts
{
    [AddComponentMenu("Layout/BelnoTra/Flow Layout Group")]
    public class FlowLayoutGroup : LayoutGroup
    {
        [SerializeField]
        private Vector2 m_Spacing;
        [SerializeField]
        private bool m_ExpandHorizontalSpacing;
        [SerializeField]
        private bool m_ChildForceExpandWidth;
        [SerializeField]
        private bool m_ChildForceExpandHeight;

        /// <summary>
        /// Height from the last vertical input pass; only the middle-aligned row offset reads it.
        /// </summary>
        [SerializeField, HideInInspector]
        private float m_LayoutHeight;

        /// <summary>
        /// Row being built: SetLayout fills it, LayoutRow reads it, and it is cleared after every
        /// row.
        /// </summary>
        [SerializeField, HideInInspector]
        private List<RectTransform> m_RowList = new List<RectTransform>();

        private bool IsCenterAligned { get { return childAlignment == TextAnchor.LowerCenter || childAlignment == TextAnchor.MiddleCenter || childAlignment == TextAnchor.UpperCenter; } }
        private bool IsLowerAligned { get { return childAlignment == TextAnchor.LowerLeft || childAlignment == TextAnchor.LowerRight || childAlignment == TextAnchor.LowerCenter; } }
        private bool IsMiddleAligned { get { return childAlignment == TextAnchor.MiddleLeft || childAlignment == TextAnchor.MiddleRight || childAlignment == TextAnchor.MiddleCenter; } }
        private bool IsRightAligned { get { return childAlignment == TextAnchor.LowerRight || childAlignment == TextAnchor.MiddleRight || childAlignment == TextAnchor.UpperRight; } }

        /// <summary>
        /// Min width is the widest child's minimum plus horizontal padding, so any single child
        /// fits on a row of its own.
        /// </summary>
        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            float minWidth = GetMaxMinChildWidth() + padding.left + padding.right;
            SetLayoutInputForAxis(minWidth, -1f, -1f, 0);
        }

        /// <summary>
        /// Measures only: no child moves, and the total height becomes the stored layout height.
        /// </summary>
        public override void CalculateLayoutInputVertical()
        {
            var axis = RectTransform.Axis.Vertical;
            float groupWidth = rectTransform.rect.width;

            m_LayoutHeight = SetLayout(groupWidth, axis, true);
        }

        /// <summary>
        /// Both positioning passes rerun the wrapping and set each child's x and width, or y and
        /// height, according to the axis given.
        /// </summary>
        public override void SetLayoutHorizontal()
        {
            var axis = RectTransform.Axis.Horizontal;
            float groupWidth = rectTransform.rect.width;

            SetLayout(groupWidth, axis, false);
        }

        public override void SetLayoutVertical()
        {
            var axis = RectTransform.Axis.Vertical;
            float groupWidth = rectTransform.rect.width;

            SetLayout(groupWidth, axis, false);
        }

        #region Helper Methods

        /// <summary>
        /// Rows grow from the bottom padding when lower aligned, so the offset is turned back into
        /// a distance from the top: group 300, yOffset 10 and row 40 give 250.
        /// </summary>
        private float CalculateRowVerticalOffset(float groupHeight, float yOffset, float currentRowHeight)
        {
            float totalOffset = yOffset;
            if (IsLowerAligned)
            {
                totalOffset = groupHeight - yOffset - currentRowHeight;
            }
            else if (IsMiddleAligned)
            {
                // Shifts rows down by half the unused height: group 300 and measured layout 200
                // add 50.
                totalOffset += (groupHeight * 0.5f) - (m_LayoutHeight * 0.5f);
            }

            return totalOffset;
        }

        private float GetMaxMinChildWidth()
        {
            float maxMinChild = 0f;

            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];
                float childMinWidth = LayoutUtility.GetMinWidth(child);
                maxMinChild = Mathf.Max(maxMinChild, childMinWidth);
            }

            return maxMinChild;
        }

        /// <summary>
        /// rowWidth is the row's children plus their inner spacing and maxWidth the room available;
        /// the leftover goes to alignment, to the children's widths, or to the gaps.
        /// </summary>
        private void LayoutRow(IList<RectTransform> contents, float rowWidth, float rowHeight, float maxWidth, float xOffset, float yOffset, RectTransform.Axis axis)
        {
            float xPos = xOffset;

            if (!m_ChildForceExpandWidth && IsCenterAligned)
            {
                xPos += (maxWidth - rowWidth) * 0.5f;
            }
            else if (!m_ChildForceExpandWidth && IsRightAligned)
            {
                xPos += maxWidth - rowWidth;
            }

            float extraWidth = 0f;
            float extraSpacing = 0f;
            if (m_ChildForceExpandWidth)
            {
                // Equal share per child: 60 left over across 3 children widens each by 20.
                extraWidth = (maxWidth - rowWidth) / m_RowList.Count;
            }
            else if (m_ExpandHorizontalSpacing)
            {
                // Widened gaps fill the row, so the shifts below undo the alignment shift above:
                // 60 left over with 3 children gives 30 per gap, and centering's +30 is cancelled
                // by 15 * 2.
                extraSpacing = (maxWidth - rowWidth) / (m_RowList.Count - 1);

                if (m_RowList.Count > 1)
                {
                    if (IsCenterAligned)
                    {
                        xPos -= (extraSpacing * 0.5f) * (m_RowList.Count - 1);
                    }
                    else if (IsRightAligned)
                    {
                        xPos -= (extraSpacing) * (m_RowList.Count - 1);
                    }
                }
            }

            for (int j = 0; j < m_RowList.Count; j++)
            {
                // SetLayout collects lower-aligned rows in reverse, so reading backwards restores
                // hierarchy order from left to right.
                int rowChildIndex = IsLowerAligned ? m_RowList.Count - 1 - j : j;
                RectTransform rowChild = m_RowList[rowChildIndex];

                float extraWidthThatFits = UnityEngine.UI.LayoutUtility.GetPreferredSize(rowChild, 0) + extraWidth;
                float extraHeightThatFits = UnityEngine.UI.LayoutUtility.GetPreferredSize(rowChild, 1);
                if (m_ChildForceExpandHeight)
                {
                    extraHeightThatFits = rowHeight;
                }

                extraWidthThatFits = Mathf.Min(extraWidthThatFits, maxWidth);

                float yPos = yOffset;
                // A child shorter than the row's tallest sits at the row's middle or bottom as
                // aligned.
                if (IsMiddleAligned)
                {
                    yPos += (rowHeight - extraHeightThatFits) * 0.5f;
                }
                else if (IsLowerAligned)
                {
                    yPos += (rowHeight - extraHeightThatFits);
                }

                if (m_ExpandHorizontalSpacing && j > 0)
                {
                    xPos += extraSpacing;
                }

                if (axis == RectTransform.Axis.Horizontal)
                {
                    SetChildAlongAxis(rowChild, (int)axis, xPos, extraWidthThatFits);
                }
                else if (axis == RectTransform.Axis.Vertical)
                {
                    SetChildAlongAxis(rowChild, (int)axis, yPos, extraHeightThatFits);
                }

                // No spacing after the last child.
                if (j < m_RowList.Count - 1)
                {
                    xPos += extraWidthThatFits + m_Spacing.x;
                }
            }
        }

        /// <summary>
        /// Returns the total height: padding at both ends, each row's tallest child and m_Spacing.y
        /// between rows, so padding 10 and 10, rows 40 and 30 and spacing 5 give 95. With
        /// layoutInput true nothing is placed.
        /// </summary>
        private float SetLayout(float width, RectTransform.Axis axis, bool layoutInput)
        {
            float xOffset = 0f;
            float yMaxHeight = 0f;

            float layoutHeight = rectTransform.rect.height;
            float layoutWidth = rectTransform.rect.width - padding.left - padding.right;
            float yStart = IsLowerAligned ? padding.bottom : padding.top;

            for (int i = 0; i < rectChildren.Count; i++)
            {
                // Lower alignment walks children backwards so the last ones fill the bottom row
                // and any partial row lands at the top.
                int childIndex = IsLowerAligned ? rectChildren.Count - 1 - i : i;
                var child = rectChildren[childIndex];

                float childWidth = LayoutUtility.GetPreferredSize(child, 0);
                float childHeight = LayoutUtility.GetPreferredSize(child, 1);

                // A child wider than the group is capped so it fits at a row start and never
                // flushes an empty row.
                childWidth = Mathf.Min(childWidth, layoutWidth);

                // Overflow ends the row: its trailing spacing is removed, the row is placed, and
                // the start offset for the next row grows by the row height plus m_Spacing.y.
                if (xOffset + childWidth > layoutWidth)
                {
                    xOffset -= m_Spacing.x;

                    if (!layoutInput)
                    {
                        float yOffset = CalculateRowVerticalOffset(layoutHeight, yStart, yMaxHeight);

                        LayoutRow(m_RowList, xOffset, yMaxHeight, layoutWidth, padding.left, yOffset, axis);
                    }

                    m_RowList.Clear();

                    yStart += yMaxHeight;
                    yStart += m_Spacing.y;
                    yMaxHeight = 0;
                    xOffset = 0;
                }
                
                xOffset += childWidth;
                m_RowList.Add(child);

                if (childHeight > yMaxHeight)
                    yMaxHeight = childHeight;

                // Do not force spacing if this is the last child to prevent any dirty shifting of content
                if (i < rectChildren.Count - 1)
                    xOffset += m_Spacing.x;
            }

            // The last row is never flushed inside the loop, so it is placed here.
            if (!layoutInput)
            {
                float yOffset = CalculateRowVerticalOffset(layoutHeight, yStart, yMaxHeight);
                xOffset -= m_Spacing.x;

                float totalWidth = layoutWidth;
                totalWidth -= m_RowList.Count > 1 ? m_Spacing.x : 0f;

                LayoutRow(m_RowList, xOffset, yMaxHeight, totalWidth, padding.left, yOffset, axis);
            }
            m_RowList.Clear();

            yStart += yMaxHeight;

            yStart += IsLowerAligned ? padding.top : padding.bottom;

            // Only the vertical measuring pass reports the height, as both min and preferred.
            if (layoutInput)
            {
                if (axis == RectTransform.Axis.Vertical)
                {
                    SetLayoutInputForAxis(yStart, yStart, -1f, (int)axis);
                }
            }

            return yStart;
        }

    #endregion
    }
}
