/*
 * Each frame, this stretches and rotates a UI image so that it runs from an anchor point on one
 * rect to an anchor point on another. The start point comes from `to` using startAnchor, and the
 * end point comes from `from` using endAnchor.
 */
#nullable enable

using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class DrawLineBetweenRects : MonoBehaviour
    {
        private enum AnchorPoint
        {
            BottomLeft,
            TopLeft,
            TopRight,
            BottomRight,
            LeftCenter,
            RightCenter,
            TopCenter,
            BottomCenter,
            Center,
        }

        [SerializeField]
        AnchorPoint startAnchor;

        [SerializeField]
        AnchorPoint endAnchor;

        [SerializeField]
        Image line = null!;

        [SerializeField]
        float lineThickness = 10f;
        
        [SerializeField]
        RectTransform from = null!;

        [SerializeField]
        RectTransform to = null!;

        /// <summary>
        /// Unity fills the corners array in the order bottom-left, top-left, top-right,
        /// bottom-right. Edge centers are the average of two adjacent corners, and the center is
        /// the average of all four.
        /// </summary>
        static Vector3 GetAnchorPos([NotNull] Vector3[] a, AnchorPoint anchor) => anchor switch
        {
            AnchorPoint.BottomLeft => a[0],
            AnchorPoint.TopLeft => a[1],
            AnchorPoint.TopRight => a[2],
            AnchorPoint.BottomRight => a[3],
            AnchorPoint.LeftCenter => (a[0] + a[1]) / 2f,
            AnchorPoint.RightCenter => (a[2] + a[3]) / 2f,
            AnchorPoint.TopCenter => (a[1] + a[2]) / 2f,
            AnchorPoint.BottomCenter => (a[0] + a[3]) / 2f,
            AnchorPoint.Center => (a[0] + a[1] + a[2] + a[3]) / 4f,
            _ => throw new ArgumentOutOfRangeException(nameof(anchor), anchor, null),
        };
        
        void Update()
        {
            Vector3[] toWorldCorners = new Vector3[4];
            to.GetWorldCorners(toWorldCorners);

            Vector3[] fromWorldCorners = new Vector3[4];
            from.GetWorldCorners(fromWorldCorners);
            
            Vector3 pos1 = GetAnchorPos(toWorldCorners, startAnchor);
            Vector3 pos2 = GetAnchorPos(fromWorldCorners, endAnchor);
            
            // The image is placed at the start point and widened toward the end point, so it only
            // covers the segment if its pivot is on its left edge.
            line.transform.position = pos1;
            Vector3 diff = pos2 - pos1;
            float dist = diff.magnitude;
            line.rectTransform.sizeDelta = new Vector2(dist, lineThickness);
            // Atan2 gives the direction of diff in degrees. For example, a diff of (0, 5) gives
            // 90, which turns the image's width axis to point straight up.
            float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
            line.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }
}
