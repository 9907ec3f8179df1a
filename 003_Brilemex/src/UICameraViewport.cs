/*
 * Keeps a camera's viewport rect matching the screen area covered by this UI element, recomputing
 * when the layout size changes and retrying each late update until it sees a valid size.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    /// <summary>
    /// Simple UI delegate for handling the camera movement inside the main world.
    /// </summary>
    public sealed class UICameraViewport : UIBehaviour
    {
        public Camera TargetCamera;
        
        private readonly Vector3[] _worldCorners = new Vector3[4];
        private bool _needsUpdate;

        protected override void OnRectTransformDimensionsChange()
        {
            UpdateCameraRect();
            // Set after the immediate update, so LateUpdate always recomputes at least once more
            // after a resize and keeps retrying while the size is invalid.
            _needsUpdate = true;
        }

        private void LateUpdate()
        {
            if (_needsUpdate)
            {
                UpdateCameraRect();
            }
        }

        private void UpdateCameraRect()
        {
            if (TargetCamera == null)
            {
                return;
            }

            ((RectTransform)transform).GetWorldCorners(_worldCorners);
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so indices 0
            // and 2 span the rect.
            float x = _worldCorners[0].x;
            float y = _worldCorners[0].y;
            float width = _worldCorners[2].x - _worldCorners[0].x;
            float height = _worldCorners[2].y - _worldCorners[0].y;

            // Skip invalid frames
            if (width <= 0f || height <= 0f)
            {
                return;
            }

            TargetCamera.rect = new Rect(
                x / Screen.width - 0.0001f,
                y / Screen.height,
                width / Screen.width,
                height / Screen.height
            );

            _needsUpdate = false;
        }
    }
}
