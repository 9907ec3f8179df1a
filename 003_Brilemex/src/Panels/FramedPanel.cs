/*
 * Builds a "Frame" element that sizes itself through a LayoutElement, holds at most one child, and
 * arranges that child with a HorizontalLayoutGroup. WithPadding must be called before Attach to
 * take effect. Attach reads the padding along with the other settings when it builds the object.
 * The returned handle owns only the attached child.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex.Panels
{
    /// <summary>
    /// Holds one child in a frame of at most maxWidth by maxHeight (infinity takes the free room),
    /// placed by alignment, with an optional background and hover tooltip. With no child it is an
    /// empty gap of that size.
    /// </summary>
    public sealed class FramedPanel : IPanelBuilder, IDisposable
    {
        private readonly IPanelBuilder content;
        private readonly float maxWidth;
        private readonly float maxHeight;
        private readonly TextAnchor alignment;
        private readonly Color? backgroundColor;
        private readonly string tooltip;

        public FramedPanel(IPanelBuilder content, float maxWidth, float maxHeight, TextAnchor alignment = TextAnchor.MiddleCenter, Color? backgroundColor = null, string tooltip = null)
        {
            this.content = content;
            this.maxWidth = maxWidth;
            this.maxHeight = maxHeight;
            this.alignment = alignment;
            this.backgroundColor = backgroundColor;
            this.tooltip = tooltip;
        }

        /// <summary>
        /// Padding is zero unless WithPadding sets it. Only Attach reads it, so it affects attaches
        /// made after the call.
        /// </summary>
        private int padding;

        /// <summary>
        /// Returns the same instance, so the call can be chained onto the constructor.
        /// </summary>
        public FramedPanel WithPadding(int paddingAll)
        {
            padding = paddingAll;
            return this;
        }

        public PanelHandle Attach(Transform parent, int siblingIndex)
        {
            var go = new GameObject("Frame");
            var rect = go.AddComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.SetSiblingIndex(siblingIndex);

            var layoutElement = go.AddComponent<LayoutElement>();
            // An infinite size makes that axis flexible and lets it fill the parent's free room. A
            // finite size becomes the preferred size: maxWidth 200 asks for 200 units.
            if (float.IsPositiveInfinity(maxWidth)) layoutElement.flexibleWidth = 1;
            else layoutElement.preferredWidth = maxWidth;
            if (float.IsPositiveInfinity(maxHeight)) layoutElement.flexibleHeight = 1;
            else layoutElement.preferredHeight = maxHeight;

            // The group sets the child's size to its preferred size and does not stretch it, so
            // alignment decides where a smaller child sits in the frame.
            var layout = go.AddComponent<HorizontalLayoutGroup>();
            layout.childAlignment = alignment;
            layout.childControlWidth = true;
            layout.childControlHeight = true;
            layout.childForceExpandWidth = false;
            layout.childForceExpandHeight = false;
            // The same padding applies to all four sides. Padding 8 leaves the child a 184-wide
            // area in a 200-wide frame.
            layout.padding.left = padding;
            layout.padding.right = padding;
            layout.padding.top = padding;
            layout.padding.bottom = padding;

            // The background Image and the tooltip component are added only when they are given.
            if (backgroundColor is { } color) go.AddComponent<Image>().color = color;
            if (tooltip != null) go.AddComponent<OnHoverPrefabTooltip>().tooltipText = tooltip;

            // With no content, nothing is attached, and the frame stays an empty gap of its size.
            var child = content?.Attach(rect, 0);
            return new PanelHandle(rect, () => child?.Dispose());
        }

        /// <summary>
        /// Disposes the content builder; attached children are released through their handles.
        /// </summary>
        public void Dispose()
        {
            content?.Dispose();
        }
    }
}
