/*
 * Reads a RectTransform's rect as four corner points or as min and max bounds, either locally or
 * mapped to world space. GetScaledWorldCorners reuses GetLocalCorners and then transforms each
 * corner. GetScaledWorldRect transforms only two opposite corners. GetParentCanvas walks up the
 * hierarchy to the nearest Canvas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// Extension helpers that report RectTransform corners and bounds, with the world-space
    /// variants divided by the effective DPI from BrilemexCanvasScaler.
    /// </summary>
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Corners are relative to the pivot, because rect is, and z is always 0; for example, a
        /// 100x50 rect with a centred pivot gives bottomLeft (-50,-25,0) and topRight (50,25,0).
        /// </summary>
        public static void GetLocalCorners(this RectTransform rectTransform, out Vector3 bottomLeft, out Vector3 topLeft, out Vector3 topRight, out Vector3 bottomRight)
        {
            var rect = rectTransform.rect;
            float xMin = rect.x;
            float yMin = rect.y;
            float xMax = rect.xMax;
            float yMax = rect.yMax;
            bottomLeft = new Vector3(xMin, yMin, 0);
            topLeft = new Vector3(xMin, yMax, 0);
            topRight = new Vector3(xMax, yMax, 0);
            bottomRight = new Vector3(xMax, yMin, 0);
        }
        public static Canvas GetParentCanvas(this RectTransform a)
        {
            // The transform itself is checked first, then each parent in turn, for at most 1024
            // levels before the exception below.
            for (int i = 0; i < 1024; i++)
            {
                var canvas = a.GetComponent<Canvas>();
                if (canvas != null) return canvas;

                // Moves one level up by reading the parent's RectTransform component.
                a = a.parent.GetComponent<RectTransform>();
            }

            throw new Exception("Failed to find parent canvas within 1024 parents");

        }

        public static void GetScaledWorldCorners(this RectTransform a, out Vector3 bottomLeft, out Vector3 topLeft, out Vector3 topRight, out Vector3 bottomRight)
        {
            a.GetLocalCorners(out bottomLeft, out topLeft, out topRight, out bottomRight);

            var transformMatrix = a.localToWorldMatrix;
            // Each corner is mapped to world space and then divided component-wise by the
            // effective DPI, so z is divided as well.
            bottomLeft = transformMatrix.MultiplyPoint(bottomLeft) / BrilemexCanvasScaler.GetEffectiveDpi();
            topLeft = transformMatrix.MultiplyPoint(topLeft) / BrilemexCanvasScaler.GetEffectiveDpi();
            topRight = transformMatrix.MultiplyPoint(topRight) / BrilemexCanvasScaler.GetEffectiveDpi();
            bottomRight = transformMatrix.MultiplyPoint(bottomRight) / BrilemexCanvasScaler.GetEffectiveDpi();
        }

        /// <summary>
        /// Only bottom-left and top-right are transformed, so under rotation or negative scale the
        /// returned xMin can be larger than xMax, and yMin larger than yMax.
        /// </summary>
        public static void GetScaledWorldRect(this RectTransform rectTransform, out float xMin, out float yMin, out float xMax, out float yMax)
        {
            // These local values are only used to build the two corner points and are overwritten
            // at the end.
            var rect = rectTransform.rect;
            xMin = rect.x;
            yMin = rect.y;
            xMax = rect.xMax;
            yMax = rect.yMax;

            var transformMatrix = rectTransform.localToWorldMatrix;
            var minRaw = transformMatrix.MultiplyPoint(new Vector3(xMin, yMin, 0)) / BrilemexCanvasScaler.GetEffectiveDpi();
            var maxRaw = transformMatrix.MultiplyPoint(new Vector3(xMax, yMax, 0)) / BrilemexCanvasScaler.GetEffectiveDpi();
            xMin = minRaw.x;
            yMin = minRaw.y;
            xMax = maxRaw.x;
            yMax = maxRaw.y;
        }
    }
}
