/*
 * Sizes and positions a background rect between two x positions, inset by 5 on each side, and
 * hides it when the span is not wider than minBgSize. SetViewport must run before UpdateIndicator,
 * which reads the stored timeline rect and does nothing while the canvas rebuilds layout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class UIClipContentSizeController : MonoBehaviour
    {
        private const float TIMELINE_OFFSET = 5;

        [SerializeField] private RectTransform blendPanel;
        [SerializeField] private RectTransform background;
        [SerializeField] private float minBgSize = 75;

        private bool initialized;
        private RectTransform timelineRect;

        public void SetViewport(RectTransform timelineRect)
        {
            // Only the first call is kept; later calls, even with another rect, are ignored.
            if (initialized)
            {
                return;
            }

            initialized = true;
            this.timelineRect = timelineRect;
        }

        public void UpdateIndicator(float localBgLeftPosition, float localBgRightPosition)
        {
            if (CanvasUpdateRegistry.IsRebuildingLayout())
            {
                return;
            }

            localBgLeftPosition += TIMELINE_OFFSET;
            localBgRightPosition -= TIMELINE_OFFSET;

            // A left edge below zero is pulled in to sit at 5. For example, blendPanel 10,
            // timeline -60 and local 25 after the offset give -25, so local becomes 55 and the sum
            // becomes 5.
            float left = blendPanel.anchoredPosition.x + timelineRect.anchoredPosition.x + localBgLeftPosition;

            if (left < 0)
            {
                localBgLeftPosition -= left - TIMELINE_OFFSET;
            }

            float bgSize = localBgRightPosition - localBgLeftPosition;

            if (bgSize > minBgSize)
            {
                background.gameObject.SetActive(true);
                background.sizeDelta = new Vector2(bgSize, background.sizeDelta.y);
                background.anchoredPosition = new Vector2(localBgLeftPosition, background.anchoredPosition.y);
            }
            else
            {
                background.gameObject.SetActive(false);
            }
        }
    }
}
