/*
 * Lays every child over the same padded area instead of in a row or column. Each child is sized
 * between its min and preferred size, or stretched when it is flexible. Children are then placed
 * by the child alignment. The group reports the largest child's sizes plus padding as its own
 * layout input.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class StackingLayoutGroup : LayoutGroup
    {

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            CalcLayout(0);
        }

        public override void CalculateLayoutInputVertical()
        {
            // base is not called here because rectChildren is already filled by
            // base.CalculateLayoutInputHorizontal, which the layout system runs before the
            // vertical pass.
            CalcLayout(1);
        }

        void CalcLayout(int axis)
        {
            float padding = axis == 0 ? base.padding.horizontal : base.padding.vertical;

            float layoutMin = 0;
            float layoutPreferred = 0;
            float layoutFlexible = 0;

            int count = rectChildren.Count;

            for (int i = 0; i < count; i++)
            {
                // Uses the maximum, not the sum, because children overlap. With no children all
                // three values stay 0 and the group's size is only its padding.
                layoutMin = Mathf.Max(layoutMin, LayoutUtility.GetMinSize(rectChildren[i], axis));
                layoutPreferred = Mathf.Max(layoutPreferred, LayoutUtility.GetPreferredSize(rectChildren[i], axis));
                layoutFlexible = Mathf.Max(layoutFlexible, LayoutUtility.GetFlexibleSize(rectChildren[i], axis));
            }

            // Keeps preferred at least as large as min; for example, min 80 and preferred 60 give
            // preferred 80.
            layoutPreferred = Mathf.Max(layoutMin, layoutPreferred);

            // Padding is added to min and preferred but not to flexible, which is a weight rather
            // than a size.
            SetLayoutInputForAxis(layoutMin + padding, layoutPreferred + padding, layoutFlexible, axis);
        }

        public override void SetLayoutHorizontal()
        {
            SetPanelsLayout(0);
        }

        public override void SetLayoutVertical()
        {
            SetPanelsLayout(1);
        }

        private void SetPanelsLayout(int axis)
        {
            var size = rectTransform.rect.size[axis];

            // Space inside the padding; for example, width 200 with left and right padding of 10
            // gives 180.
            float maxParentSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
            float alignmentPercent = GetAlignmentOnAxis(axis);

            int count = rectChildren.Count;
            for (int i = 0; i < count; i++)
            {
                RectTransform child = rectChildren[i];

                float minSize = LayoutUtility.GetMinSize(rectChildren[i], axis);
                float preferredSize = LayoutUtility.GetPreferredSize(rectChildren[i], axis);
                float flexibleSize = LayoutUtility.GetFlexibleSize(rectChildren[i], axis);

                // With 180 available, min 50 and preferred 120 give 120; with only 30 available,
                // min 50 still gives 50, which overflows the padded area.
                float valueToUse = Mathf.Clamp(maxParentSize, minSize, preferredSize);

                // Any flexible child stretches to fill all the available space instead of stopping
                // at its preferred size.
                if (valueToUse < maxParentSize && flexibleSize > 0)
                {
                    valueToUse = maxParentSize;
                }

                // Leftover space is shared out by alignment: size 200, padding 10 on each side and
                // a child of 120 leave 60, so alignment 0 places it at 10 and 0.5 places it at 40.
                float pos = (axis == 0 ? padding.left : padding.top) + ((size - valueToUse - (axis == 0 ? padding.horizontal : padding.vertical)) * alignmentPercent);
                SetChildAlongAxisWithScale(child, axis, pos, valueToUse, 1.0f);
            }
        }
    }
}
