/*
 * Forwards Unity EventSystem drag callbacks to one assignable delegate per phase. A flag lets drag
 * and end-drag callbacks run only between a handled begin-drag and its matching end-drag.
 * OnBeginDrag sets the flag, OnDrag and OnEndDrag are dropped unless it is set, and either
 * OnEndDrag or disabling the component clears it. Potential-drag callbacks ignore the flag.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex.Components
{
    public sealed class DragComponent : MonoBehaviour,
        IInitializePotentialDragHandler,
        IDragHandler,
        IEndDragHandler,
        IBeginDragHandler
    {
        /// <summary>
        /// Each callback is a single slot: assigning through its property replaces any earlier
        /// delegate instead of adding to it, and null turns that phase off.
        /// </summary>
        private Action<PointerEventData>? initializePotentialDrag;
        private Action<PointerEventData>? beginDrag;
        private Action<PointerEventData>? drag;
        private Action<PointerEventData>? endDrag;
        public Action<PointerEventData>? InitializePotentialDragCallback
        {
            get
            {
                return initializePotentialDrag;
            }
            set
            {
                initializePotentialDrag = value;
            }
        }
        public Action<PointerEventData>? BeginDragCallback
        {
            get
            {
                return beginDrag;
            }
            set
            {
                beginDrag = value;
            }
        }
        public Action<PointerEventData>? DragCallback
        {
            get
            {
                return drag;
            }
            set
            {
                drag = value;
            }
        }
        public Action<PointerEventData>? EndDragCallback
        {
            get
            {
                return endDrag;
            }
            set
            {
                endDrag = value;
            }
        }

        /// <summary>
        /// A second begin-drag while this is true is ignored, which keeps begin and end callbacks
        /// paired one to one.
        /// </summary>
        private bool beginDragOccured;

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            initializePotentialDrag?.Invoke(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (beginDragOccured)
            {
                return;
            }
            
            // The callback runs before the flag is set, so if it throws, the flag stays false and
            // the later drag and end-drag events of that gesture are ignored.
            beginDrag?.Invoke(eventData);
            beginDragOccured = true;
        }
        
        public void OnDrag(PointerEventData eventData)
        {
            if (!beginDragOccured)
            {
                return;
            }
            
            drag?.Invoke(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!beginDragOccured)
            {
                return;
            }
            
            endDrag?.Invoke(eventData);
            beginDragOccured = false;
        }

        private void OnDisable()
        {
            // Clears the flag when the component is disabled mid-drag, so the next begin-drag is
            // not rejected as a duplicate.
            beginDragOccured = false;
        }
    }
}
