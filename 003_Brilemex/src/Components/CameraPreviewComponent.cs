/*
 * Relays Unity EventSystem pointer callbacks for this object as C# events, so other code can react
 * to scroll, click, hover and drag input by subscribing instead of implementing the handler
 * interfaces itself. Each handler passes the same PointerEventData unchanged to its matching event
 * and does nothing when there are no subscribers. It keeps no state and does no filtering.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex.Components
{
    /// <summary>
    /// The EventSystem sends each kind of event to the nearest object in the hierarchy that
    /// implements its interface, so implementing all nine here makes this object receive scroll and
    /// drag input instead of a parent.
    /// </summary>
    public sealed class CameraPreviewComponent : MonoBehaviour,
        IScrollHandler,
        IDragHandler,
        IPointerClickHandler,
        IInitializePotentialDragHandler,
        IEndDragHandler,
        IBeginDragHandler,
        IPointerEnterHandler,
        IPointerExitHandler,
        IPointerMoveHandler
    {
        public event Action<PointerEventData>? Scroll;
        public event Action<PointerEventData>? Drag;
        public event Action<PointerEventData>? InitializePotentialDrag;
        public event Action<PointerEventData>? PointerClick;
        public event Action<PointerEventData>? EndDrag;
        public event Action<PointerEventData>? BeginDrag;
        public event Action<PointerEventData>? PointerEnter;
        public event Action<PointerEventData>? PointerMove;
        public event Action<PointerEventData>? PointerExit;
        public void OnScroll(PointerEventData eventData)
        {
            Scroll?.Invoke(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Drag?.Invoke(eventData);
        }

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            InitializePotentialDrag?.Invoke(eventData);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            PointerClick?.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            EndDrag?.Invoke(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            BeginDrag?.Invoke(eventData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            PointerEnter?.Invoke(eventData);
        }

        public void OnPointerMove(PointerEventData eventData)
        {
            PointerMove?.Invoke(eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            PointerExit?.Invoke(eventData);
        }
    }
}
