/*
 * Turns pointer events on a UI element into orbit, pan and zoom calls on CameraTarget. Begin-drag,
 * potential-drag, click and scroll first raise InteractionStarted and then return early while
 * Shift is held. As a result, listeners hear about the interaction even when the camera does not
 * move. The isDraging flag, set between begin and end of drag, keeps a drag from counting as a
 * double-click. Ctrl with right-drag rotates the first attached character controller instead of
 * orbiting the camera.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Brilemex
{
    public sealed class UnityLikeCameraController : MonoBehaviour, IScrollHandler, IDragHandler, IInitializePotentialDragHandler, IPointerClickHandler, IEndDragHandler, IBeginDragHandler
    {
        [SerializeField]
        private float zoomSpeed = 10f;

        [SerializeField]
        private float dragSpeed = 5f;

        [SerializeField]
        private float panSpeed = 1;

        /// <summary>
        /// The events are created in code and excluded from serialization, so subscribers must
        /// attach through code.
        /// </summary>
        [System.NonSerialized]
        public readonly UnityEvent InteractionStarted = new();

        [System.NonSerialized]
        public readonly UnityEvent<PointerEventData> DoubleClicked = new();

        public UnityLikeCamera CameraTarget;

        private CurrentProject currentProject;

        private bool isDraging;

        public void OnBeginDrag(PointerEventData eventData)
        {
            InteractionStarted.Invoke();
            if (Shift())
            {
                return;
            }

            // A Shift-started drag leaves isDraging false.
            isDraging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (Shift())
            {
                return;
            }

            // Pixel motion is divided by the effective DPI, so the same physical hand movement
            // gives similar speed on different screen densities.
            var delta = eventData.delta / BrilemexCanvasScaler.GetEffectiveDpi();

            // Right button orbits, or steers the character cursor with Ctrl. Middle button pans.
            // Left button zooms on vertical motion only.
            if (eventData.button == PointerEventData.InputButton.Right)
            {
                if (StandardModifier())
                {
                    HandleCursor(delta);
                }
                else
                {
                    CameraTarget.Orbit(delta, dragSpeed);
                }
            }

            if (eventData.button == PointerEventData.InputButton.Middle)
            {
                CameraTarget.Pan(delta, panSpeed);
            }

            if (eventData.button == PointerEventData.InputButton.Left)
            {
                CameraTarget.Zoom(delta.y, dragSpeed);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDraging = false;
        }

        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            InteractionStarted.Invoke();
            if (Shift())
            {
                return;
            }
            // With the drag threshold turned off, dragging begins on the first movement and has no
            // dead zone.
            eventData.useDragThreshold = false;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            InteractionStarted.Invoke();
            if (Shift())
            {
                return;
            }

            // Requires clickCount of exactly 2, so a third rapid click does not fire the event
            // again.
            if (!isDraging && eventData.clickCount == 2)
            {
                DoubleClicked.Invoke(eventData);
            }
        }

        public void OnScroll(PointerEventData eventData)
        {
            InteractionStarted.Invoke();
            if (Shift())
            {
                return;
            }

            CameraTarget.Zoom(eventData.scrollDelta.y, zoomSpeed);
        }

        private static bool StandardModifier() => Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);

        private static bool Shift() => Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        private void Awake()
        {
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        private void HandleCursor(Vector2 delta)
        {
            // With no attached controllers, Ctrl with right-drag does nothing.
            if (currentProject.AttachedCharacterControllers.Count > 0)
            {
                var main = currentProject.AttachedCharacterControllers[0];

                // Snaps to the dominant axis, and ties zero x. For example, delta (3, -1) becomes
                // (3, 0) and yields a yaw of -3 degrees.
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    delta.y = 0;
                }
                else
                {
                    delta.x = 0;
                }

                // The rotation is multiplied on the left, so it turns around fixed parent axes
                // rather than the controller's own tilted axes.
                main.Orientation = Quaternion.Euler(new Vector3(-delta.y, -delta.x, 0)) * main.Orientation;

                currentProject.AvatarCursorRuntime.Show(true);

                currentProject.Toolbar.ClearSelection();
            }
        }
    }
}
