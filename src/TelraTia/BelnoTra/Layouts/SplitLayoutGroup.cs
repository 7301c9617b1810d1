/*
 * Divides a horizontal group into a left and a right region whose height follows a sprite's
 * proportions. The left region takes m_WidthRatio of the parent's width minus spacing, its height
 * set by the sprite's height-to-width ratio, and the right region takes the remaining width at
 * that same height. The sizes are cached when the rect changes or vertical input is computed, and
 * after each base positioning pass they are written to the two region transforms, adjusted when
 * some listed children are inactive.
 */
using TelraTia.BelnoTra.Layouts.Extensions;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TelraTia.BelnoTra.Layouts
{
    [RequireComponent(typeof(LayoutElement))]
    public class SplitLayoutGroup : HorizontalLayoutGroup
    {
        [SerializeField, Range(0f, 1f)]
        private float m_WidthRatio = 0.75f;
        [SerializeField]
        private Image m_Image;
        [SerializeField]
        private RectTransform m_ParentRectTransform;
        [SerializeField]
        private RectTransform m_LeftTransform;
        [SerializeField]
        private RectTransform m_RightTransform;
        [SerializeField]
        private List<RectTransform> m_LeftChildren;
        [SerializeField]
        private List<RectTransform> m_RightChildren;

        [SerializeField]
        private float m_DefaultInverseRatio;

        private LayoutElement m_LayoutElement;
        private Vector2 m_ImageSize;
        private Vector2 m_RemainderSize;
        private float m_ImageAspectRatio;
        private float m_CurrentHeight;

        protected override void Awake()
        {
            base.Awake();

            // Cached once for later size calculations; m_DefaultInverseRatio applies when there is
            // no image or sprite.
            m_ImageAspectRatio = GetNativeImageInverseAspectRatio(m_Image, m_DefaultInverseRatio);
            m_LayoutElement = GetComponent<LayoutElement>();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            
            RecalculateContainerSize();
        }

        /// <summary>
        /// Sizes are refreshed and the required LayoutElement's preferred height set before the
        /// base pass, so the parent reads the new height.
        /// </summary>
        public override void CalculateLayoutInputVertical()
        {
            RecalculateContainerSize();
            SetContainerPreferredHeight(m_ImageSize.y);

            base.CalculateLayoutInputVertical();
        }

        [ContextMenu("SetLayoutHorizontal")]
        public override void SetLayoutHorizontal()
        {
            base.SetLayoutHorizontal();
            UpdateTransformSizes();
        }

        [ContextMenu("SetLayoutVertical")]
        public override void SetLayoutVertical()
        {
            base.SetLayoutVertical();

            UpdateTransformSizes();
        }
        
        /// <summary>
        /// Returns the inverse aspect ratio of a given image based on its Sprite
        /// </summary>
        /// <param name="image"></param>
        /// <param name="defaultRatio"></param>
        /// <returns></returns>
        private static float GetNativeImageInverseAspectRatio(Image image, float defaultRatio)
        {
            // Height over width of the sprite's texture rect: 200 wide by 100 high gives 0.5.
            if (image != null)
            {
                Sprite imgSprite = image.sprite;
                if (imgSprite != null)
                {
                    Rect texRect = imgSprite.textureRect;
                    return texRect.height / texRect.width;
                }
            }
            return defaultRatio;
        }

        private void RecalculateContainerSize()
        {
            if (m_ParentRectTransform != null)
            {
                // Parent 410 wide, spacing 10, ratio 0.75 and inverse ratio 0.5 give a left size
                // of 300 by 150 and a right size of 100 by 150. Without a parent transform the
                // previous sizes stay.
                float parentWidth = m_ParentRectTransform.rect.width - spacing;

                float imageWidth = parentWidth * m_WidthRatio;
                float imageHeight = imageWidth * m_ImageAspectRatio;

                m_ImageSize = new Vector2(imageWidth, imageHeight);
                m_RemainderSize = new Vector2(parentWidth - imageWidth, imageHeight);
            }
        }

        private void SetContainerPreferredHeight(float height)
        {
            if (m_LayoutElement != null)
            {
                m_LayoutElement.preferredHeight = height;
            }
        }
        
        private void UpdateTransformSizes()
        { 
            int leftCount = GetActiveChildrenCount(m_LeftChildren);
            int rightCount = GetActiveChildrenCount(m_RightChildren);

            // areRightChildrenActive is true when no left child is active, so only the right side
            // can show; areLeftChildrenActive is the reverse.
            bool areRightChildrenActive = leftCount == 0;
            bool areLeftChildrenActive = rightCount == 0;

            // By default just set the image ratio
            Vector2 imageSize = Vector2.zero;
            Vector2 remainderSize = Vector2.zero;
            
            // Our elements are all active
            if (m_LeftChildren.Count == leftCount && m_RightChildren.Count == rightCount)
            {
                imageSize = m_ImageSize;
                remainderSize = m_RemainderSize;
            }
            else
            {
                // One side is active, but both sides need active children. The serialized ratio
                // stays as set, for the next pass with all children active.
                float widthRatio = m_WidthRatio;
                // With one side empty, the ratio becomes the share of the other side's children
                // that are active and sets the height; the empty side is 0 wide and the other
                // takes the parent's full width. For 2 of 3 right children and width 400 after
                // spacing, the height is 400 * 2/3 * inverse ratio. With no active child at all
                // both widths stay 0; with some on each side m_WidthRatio is kept.
                if (areRightChildrenActive)
                {
                    widthRatio = (1f / m_RightChildren.Count) * rightCount;
                }
                else if (areLeftChildrenActive)
                {
                    widthRatio = (1f / m_LeftChildren.Count) * leftCount;
                }

                float parentWidth = m_ParentRectTransform.rect.width - spacing;

                float imageWidth = parentWidth * widthRatio;
                float imageHeight = imageWidth * m_ImageAspectRatio;

                imageSize.y = imageHeight;
                remainderSize.y = imageHeight;

                if (!areRightChildrenActive)
                {
                    imageSize.x = areLeftChildrenActive ? m_ParentRectTransform.rect.width : imageWidth; 
                }
                
                if (!areLeftChildrenActive)
                {
                    remainderSize.x = areRightChildrenActive ? m_ParentRectTransform.rect.width : parentWidth - imageWidth;
                }
            }
            
            if (m_LeftTransform != null)
            {
                m_LeftTransform.SetSize(imageSize);
            }

            if (m_RightTransform != null)
            {
                m_RightTransform.SetSize(remainderSize);
            }
        }
        
        private int GetActiveChildrenCount(List<RectTransform> children)
        {
            int count = 0;

            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].gameObject.GetActivePre4())
                {
                    count++;
                }
            }

            return count;
        }
    }
}
