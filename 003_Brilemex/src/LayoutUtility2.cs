/*
 * Every preset goes through Place, which reparents the rect, sets its anchors and pivot, and
 * zeroes its position and size. CopyRectTo also uses Place, then writes the source's position and
 * size over those zeros.
 */
using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Places a code-built rect under a parent with one of the usual anchor presets. Position and
    /// size start at zero; callers set them afterwards.
    /// </summary>
    public static class LayoutUtility2
    {
        /// <summary>
        /// The anchors span the whole parent, so with a zero sizeDelta the rect fills the parent
        /// exactly.
        /// </summary>
        public static void StretchToParent(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(0, 0), new Vector2(1, 1), new Vector2(0.5f, 0.5f));

        public static void AnchorTopStretch(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(0, 1), new Vector2(1, 1), new Vector2(0.5f, 1));

        public static void AnchorMiddleStretch(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(0, 0.5f), new Vector2(1, 0.5f), new Vector2(0.5f, 0.5f));

        /// <summary>
        /// The pivot is at the top while the anchors are at the bottom, so a height set later hangs
        /// below the parent's bottom edge; a height of 20 spans from -20 to 0.
        /// </summary>
        public static void AnchorBottomStretch(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(0, 0), new Vector2(1, 0), new Vector2(0.5f, 1));

        /// <summary>
        /// With the pivot at the right edge, a width set later grows leftward into the parent.
        /// </summary>
        public static void AnchorRightStretch(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(1, 0), new Vector2(1, 1), new Vector2(1, 1));

        public static void AnchorMiddleLeft(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(0, 0.5f), new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f));

        public static void AnchorMiddleRight(RectTransform rect, Transform parent) =>
            Place(rect, parent, new Vector2(1, 0.5f), new Vector2(1, 0.5f), new Vector2(0.5f, 0.5f));

        /// <summary>
        /// Gives rect the same parent, anchors, pivot, position and size as source.
        /// </summary>
        public static void CopyRectTo(RectTransform rect, RectTransform source)
        {
            Place(rect, source.parent, source.anchorMin, source.anchorMax, source.pivot);
            rect.anchoredPosition = source.anchoredPosition;
            rect.sizeDelta = source.sizeDelta;
        }

        private static void Place(RectTransform rect, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot)
        {
            // Passing false keeps the local values set next relative to the new parent, instead of
            // adjusting them to hold the old world position.
            rect.SetParent(parent, false);
            rect.anchorMin = anchorMin;
            rect.anchorMax = anchorMax;
            rect.pivot = pivot;
            rect.anchoredPosition = Vector2.zero;
            rect.sizeDelta = Vector2.zero;
        }
    }
}
