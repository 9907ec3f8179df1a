/*
 * Shows the shared tooltip while the pointer is over a UI element and hides it on exit or click.
 * Without a RectTransform, the tooltip is placed at the mouse position converted to inches.
 * Otherwise it is anchored to the element's corner in world space, and true is passed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    public sealed class OnHoverPrefabTooltip : MonoBehaviour,
        IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            ToolTip.Instance?.HideToolTip();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Empty or whitespace text hides any visible tooltip instead of showing a blank one.
            if (string.IsNullOrWhiteSpace(tooltipText))
            {
                ToolTip.Instance?.HideToolTip();
                return;
            }

            if (_rectTransform == null)
            {
                ToolTip.Instance?.ShowToolTip(tooltipText, BrilemexCanvasScaler.GetMousePositionInches(), false);
                return;
            }

            // GetWorldCorners fills the array as bottom-left, top-left, top-right and
            // bottom-right, so index 2 is the top-right corner.
            var corners = new Vector3[4];
            _rectTransform.GetWorldCorners(corners);

            ToolTip.Instance?.ShowToolTip(tooltipText, corners[2], true);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            ToolTip.Instance?.HideToolTip();
        }

        public string tooltipText;

        private RectTransform _rectTransform;
    }
}
