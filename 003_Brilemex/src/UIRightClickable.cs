using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Brilemex
{
    /// <summary>
    /// Simple script to use a right click event with a UI element.
    /// Mostly helpful for context menus.
    /// </summary>
    public sealed class UIRightClickable : EventTrigger
    {
        public UnityEvent RightPressed;
        public UnityEvent RightReleased;

        public void Awake()
        {
            // This guards against fields that were not serialized when the component is added at
            // runtime, so Invoke never runs on null.
            RightPressed ??= new UnityEvent();
            RightReleased ??= new UnityEvent();
        }

        /// <summary>
        /// Invoked on a right mouse click pointer down event.
        /// </summary>
        public override void OnPointerDown(PointerEventData ped)
        {
            // Other buttons are ignored. Because the base EventTrigger handler is not called, any
            // entries set up for pointer down are skipped too.
            if (ped.button == PointerEventData.InputButton.Right)
            {
                RightPressed.Invoke();
            }
        }

        /// <summary>
        /// Invoked on a right mouse click pointer up event.
        /// </summary>
        public override void OnPointerUp(PointerEventData ped)
        {
            // The release fires only if this object receives the pointer-up event, which is
            // normally the object that got the press.
            if (ped.button == PointerEventData.InputButton.Right)
            {
               RightReleased.Invoke();
            }
        }
    }
}
