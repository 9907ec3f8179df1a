/*
 * Turns pointer input on the time-marker strip into seek requests. A left-button press, and each
 * step of a left-button drag, maps the pointer into this RectTransform's local space and raises
 * SeekRequested with the local x. Middle-button drag events go unchanged to ScrollRect, so that
 * button pans the timeline instead. The isDragging flag ties a left drag's begin, drag and end
 * together, and non-middle buttons skip the drag threshold so scrubbing follows the pointer at
 * once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Brilemex
{
    public sealed class UITimeMarkers : MonoBehaviour, IPointerDownHandler, IInitializePotentialDragHandler, IBeginDragHandler,
        IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Must be assigned before any middle-button drag reaches this component, because those
        /// events are passed straight to it.
        /// </summary>
        public UITimelineScrollRect ScrollRect { get; set; }

        public readonly SeekEvent SeekRequested = new();

        private bool isDragging;

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Middle) // Middle button
            {
                ScrollRect.OnBeginDrag(eventData);
            }
            else
            {
                if (isDragging)
                    return;

                if (eventData.button != PointerEventData.InputButton.Left) // Not left button
                    return;

                // OnDrag and OnEndDrag ignore left-button events unless this is set, so a drag
                // that began with another button never seeks.
                isDragging = true;
                UpdateTime(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Middle) // Middle button
            {
                ScrollRect.OnDrag(eventData);
            }
            else
            {
                if (!isDragging)
                {
                    return;
                }

                if (eventData.button != PointerEventData.InputButton.Left)
                {
                    return;
                }

                UpdateTime(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Middle) // Middle button
            {
                ScrollRect.OnEndDrag(eventData);
            }
            else
            {
                if (!isDragging)
                    return;

                if (eventData.button != PointerEventData.InputButton.Left) // Not left button
                    return;

                // Cleared before the final seek so the next left drag can begin, while the release
                // position is still reported.
                isDragging = false;
                UpdateTime(eventData);
            }
        }

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Middle) // Middle button
            {
                ScrollRect.OnInitializePotentialDrag(eventData);
                return;
            }

            eventData.useDragThreshold = false;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) // Not left button
                return;

            UpdateTime(eventData);
        }

        private void UpdateTime(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera,
                out var localPoint);
            // The point is relative to the rect's pivot, so listeners receive a local pixel x, not
            // a time.
            SeekRequested.Invoke(localPoint.x);
        }
    }

    public sealed class SeekEvent : UnityEvent<float>
    {
    }
}
