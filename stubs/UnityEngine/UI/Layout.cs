// Stand-in for the Unity engine: UI layout. Layout groups size and place their children from the
// children's layout elements, as Unity's do; every frame after LateUpdate the active groups are
// measured bottom-up and placed top-down, horizontally then vertically.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Something that tells layouts its sizes; negative values are not set.</summary>
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    /// <summary>Sizes set by hand for a layout group's child, over what its other components say.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1f;
        [SerializeField] private float m_MinHeight = -1f;
        [SerializeField] private float m_PreferredWidth = -1f;
        [SerializeField] private float m_PreferredHeight = -1f;
        [SerializeField] private float m_FlexibleWidth = -1f;
        [SerializeField] private float m_FlexibleHeight = -1f;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
        /// <summary>
        /// Fixed at 1 and read-only in this stub, whereas Unity's LayoutElement lets layoutPriority
        /// be set, with 1 as its default. The setters above also only store their values, where
        /// Unity's mark the layout for rebuild.
        /// </summary>
        public virtual int layoutPriority { get { return 1; } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
    }

    /// <summary>Reads a rectangle's layout sizes from its enabled layout elements, the highest priority winning.</summary>
    public static class LayoutUtility
    {
        public static float GetMinWidth(RectTransform rect) { return GetProperty(rect, e => e.minWidth); }

        /// <summary>The preferred size along the axis (0 horizontal, 1 vertical), never below the minimum.</summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return axis == 0
                ? Math.Max(GetProperty(rect, e => e.minWidth), GetProperty(rect, e => e.preferredWidth))
                : Math.Max(GetProperty(rect, e => e.minHeight), GetProperty(rect, e => e.preferredHeight));
        }

        internal static float GetMinSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetProperty(rect, e => e.minWidth) : GetProperty(rect, e => e.minHeight);
        }

        internal static float GetFlexibleSize(RectTransform rect, int axis)
        {
            return axis == 0 ? GetProperty(rect, e => e.flexibleWidth) : GetProperty(rect, e => e.flexibleHeight);
        }

        private static float GetProperty(RectTransform rect, Func<ILayoutElement, float> property)
        {
            float result = 0f;
            int priority = int.MinValue;
            if (rect == null) return result;
            foreach (ILayoutElement e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled) continue;
                int p = e.layoutPriority;
                float value = property(e);
                if (p < priority || value < 0f) continue;
                if (p > priority)
                {
                    priority = p;
                    result = value;
                }
                else if (value > result)
                {
                    result = value;
                }
            }
            return result;
        }
    }

    /// <summary>The base of layout groups: padding, alignment, the laid-out children and their totals.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();
        [SerializeField] private TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        private Vector2 m_TotalMinSize;
        private Vector2 m_TotalPreferredSize;
        private Vector2 m_TotalFlexibleSize;

        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }

        protected RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The active children with a RectTransform that do not ignore layout, from the last horizontal pass.</summary>
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        public virtual float minWidth { get { return m_TotalMinSize.x; } }
        public virtual float preferredWidth { get { return m_TotalPreferredSize.x; } }
        public virtual float flexibleWidth { get { return m_TotalFlexibleSize.x; } }
        public virtual float minHeight { get { return m_TotalMinSize.y; } }
        public virtual float preferredHeight { get { return m_TotalPreferredSize.y; } }
        public virtual float flexibleHeight { get { return m_TotalFlexibleSize.y; } }
        public virtual int layoutPriority { get { return 0; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            foreach (Transform child in rectTransform)
            {
                if (!(child is RectTransform rt) || !child.gameObject.activeInHierarchy) continue;
                LayoutElement ignorer = child.GetComponents<LayoutElement>().FirstOrDefault(e => e.isActiveAndEnabled && e.ignoreLayout);
                if (ignorer == null) m_RectChildren.Add(rt);
            }
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        protected float GetTotalMinSize(int axis) { return m_TotalMinSize[axis]; }
        protected float GetTotalPreferredSize(int axis) { return m_TotalPreferredSize[axis]; }
        protected float GetTotalFlexibleSize(int axis) { return m_TotalFlexibleSize[axis]; }

        /// <summary>Stores the group's own sizes along an axis, for its parent's layout.</summary>
        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        /// <summary>Places a child at pos from the group's left (or top) edge and gives it the size along the axis.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            // Unity calls RectTransform.SetInsetAndSizeFromParentEdge here, which also moves both
            // anchors on this axis to the group's left or top edge and sets anchoredPosition. This
            // stub writes sizeDelta and localPosition and leaves the anchors as they are.
            if (rect == null) return;
            Vector2 sizeDelta = rect.sizeDelta;
            bool resized = sizeDelta[axis] != size;
            sizeDelta[axis] = size;
            rect.sizeDelta = sizeDelta;
            SetChildAlongAxis(rect, axis, pos);
            // OnRectTransformDimensionsChange is sent only here, when this group changes a child's
            // size, and only to behaviours already awoken. Unity sends it from the engine whenever
            // a rectangle's size changes for any reason.
            if (resized)
            {
                foreach (MonoBehaviour mb in rect.GetComponents<MonoBehaviour>())
                {
                    if (mb.m_Awoken) StandIn.Engine.Invoke(mb, "OnRectTransformDimensionsChange");
                }
            }
        }

        /// <summary>Places a child at pos from the group's left (or top) edge, keeping its size.</summary>
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect == null) return;
            Rect own = rectTransform.rect;
            Vector3 p = rect.localPosition;
            float size = rect.sizeDelta[axis];
            if (axis == 0) p.x = own.xMin + pos + size * rect.pivot.x;
            else p.y = own.yMax - pos - size * (1f - rect.pivot.y);
            rect.localPosition = p;
        }

        /// <summary>
        /// The frame's layout: every active group is measured children first and placed parents first,
        /// horizontally and then vertically.
        /// </summary>
        internal static void RunLayout()
        {
            // Only LayoutGroup components are driven, whether or not anything changed. Unity
            // rebuilds only layouts marked dirty, and it also calls CalculateLayoutInput on other
            // layout elements and SetLayout on other layout controllers such as ContentSizeFitter,
            // which this pass never reaches.
            LayoutGroup[] groups = StandIn.Engine.FindObjects(typeof(LayoutGroup)).Cast<LayoutGroup>()
                .Where(g => g.rectTransform != null).OrderBy(g => Depth(g.transform)).ToArray();
            if (groups.Length == 0) return;
            LayoutGroup[] deepestFirst = groups.Reverse().ToArray();
            Each(deepestFirst, g => g.CalculateLayoutInputHorizontal());
            Each(groups, g => g.SetLayoutHorizontal());
            Each(deepestFirst, g => g.CalculateLayoutInputVertical());
            Each(groups, g => g.SetLayoutVertical());
        }

        private static void Each(IEnumerable<LayoutGroup> groups, Action<LayoutGroup> pass)
        {
            foreach (LayoutGroup g in groups)
            {
                if (!g.isActiveAndEnabled) continue;
                try
                {
                    pass(g);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static int Depth(Transform t)
        {
            int depth = 0;
            for (; t.parent != null; t = t.parent) depth++;
            return depth;
        }
    }

    /// <summary>Lays its children out in a row, left to right, with spacing between them.</summary>
    public class HorizontalLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unlike Unity's, the expand and control flags below have no public properties here, so
        /// they keep these defaults, which are all true as in Unity. Unity's child scale options
        /// are not read, which matches their Unity default of off.
        /// </summary>
        [SerializeField] private float m_Spacing;
        [SerializeField] private bool m_ChildForceExpandWidth = true;
        [SerializeField] private bool m_ChildForceExpandHeight = true;
        [SerializeField] private bool m_ChildControlWidth = true;
        [SerializeField] private bool m_ChildControlHeight = true;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0);
        }

        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1); }

        private float Padding(int axis) { return axis == 0 ? padding.horizontal : padding.vertical; }
        private float Alignment(int axis) { return axis == 0 ? (int)childAlignment % 3 * 0.5f : (int)childAlignment / 3 * 0.5f; }

        private void GetChildSizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
        {
            if (axis == 0 ? m_ChildControlWidth : m_ChildControlHeight)
            {
                min = LayoutUtility.GetMinSize(child, axis);
                preferred = LayoutUtility.GetPreferredSize(child, axis);
                flexible = LayoutUtility.GetFlexibleSize(child, axis);
            }
            else
            {
                min = preferred = child.sizeDelta[axis];
                flexible = 0f;
            }
            if (axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight) flexible = Math.Max(flexible, 1f);
        }

        private void CalcAlongAxis(int axis)
        {
            float pad = Padding(axis);
            float totalMin = pad, totalPreferred = pad, totalFlexible = 0f;
            bool across = axis == 1;
            foreach (RectTransform child in rectChildren)
            {
                GetChildSizes(child, axis, out float min, out float preferred, out float flexible);
                if (across)
                {
                    totalMin = Math.Max(min + pad, totalMin);
                    totalPreferred = Math.Max(preferred + pad, totalPreferred);
                    totalFlexible = Math.Max(flexible, totalFlexible);
                }
                else
                {
                    totalMin += min + m_Spacing;
                    totalPreferred += preferred + m_Spacing;
                    totalFlexible += flexible;
                }
            }
            if (!across && rectChildren.Count > 0)
            {
                totalMin -= m_Spacing;
                totalPreferred -= m_Spacing;
            }
            SetLayoutInputForAxis(totalMin, Math.Max(totalMin, totalPreferred), totalFlexible, axis);
        }

        private float StartOffset(int axis, float requiredWithoutPadding)
        {
            float surplus = rectTransform.rect.size[axis] - (requiredWithoutPadding + Padding(axis));
            return (axis == 0 ? padding.left : padding.top) + surplus * Alignment(axis);
        }

        private void SetChildrenAlongAxis(int axis)
        {
            float size = rectTransform.rect.size[axis];
            bool control = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            if (axis == 1)
            {
                float inner = size - Padding(axis);
                foreach (RectTransform child in rectChildren)
                {
                    GetChildSizes(child, axis, out float min, out float preferred, out float flexible);
                    float required = Mathf.Clamp(inner, min, flexible > 0f ? size : preferred);
                    float start = StartOffset(axis, required);
                    if (control) SetChildAlongAxis(child, axis, start, required);
                    else SetChildAlongAxis(child, axis, start + (required - child.sizeDelta[axis]) * Alignment(axis));
                }
                return;
            }
            float pos = padding.left;
            if (GetTotalFlexibleSize(axis) == 0f && GetTotalPreferredSize(axis) < size)
            {
                pos = StartOffset(axis, GetTotalPreferredSize(axis) - Padding(axis));
            }
            float minMaxLerp = 0f;
            if (GetTotalMinSize(axis) != GetTotalPreferredSize(axis))
            {
                minMaxLerp = Mathf.Clamp01((size - GetTotalMinSize(axis)) / (GetTotalPreferredSize(axis) - GetTotalMinSize(axis)));
            }
            float perFlexible = 0f;
            if (size > GetTotalPreferredSize(axis) && GetTotalFlexibleSize(axis) > 0f)
            {
                perFlexible = (size - GetTotalPreferredSize(axis)) / GetTotalFlexibleSize(axis);
            }
            foreach (RectTransform child in rectChildren)
            {
                GetChildSizes(child, axis, out float min, out float preferred, out float flexible);
                float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * perFlexible;
                if (control) SetChildAlongAxis(child, axis, pos, childSize);
                else SetChildAlongAxis(child, axis, pos + (childSize - child.sizeDelta[axis]) * Alignment(axis));
                pos += childSize + m_Spacing;
            }
        }
    }
}
