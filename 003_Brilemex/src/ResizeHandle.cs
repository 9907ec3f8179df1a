using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;

#nullable enable

namespace Brilemex
{
    /// <summary>
    ///     Represents the handle that can be used to resize the sidebar in the Rig tab.
    /// </summary>
    public sealed class ResizeHandle : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler,
        IInitializePotentialDragHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField]
        private Texture2D? ResizeCursor;

        private bool _dragging, _hovering;
        private Action? _draggingBegan;
        private Action<int>? _dragged;

        /// <summary>
        ///     Event fired while the handle is dragged, with the horizontal movement in pixels.
        /// </summary>
        public event Action<int> Dragged
        {
            add => _dragged += value;
            remove => _dragged -= value;
        }

        /// <summary>
        ///     Event fired when dragging of the handle begins.
        /// </summary>
        public event Action? DraggingBegan
        {
            add => _draggingBegan += value;
            remove => _draggingBegan -= value;
        }

        /// <inheritdoc />
        /// <summary>
        ///     The pointer has begun dragging.
        /// </summary>
        public void OnBeginDrag([NotNull] PointerEventData _)
        {
            _dragging = true;
            _draggingBegan?.Invoke();
            UpdateCursor();
        }

        /// <inheritdoc />
        /// <summary>
        ///     The pointer is being dragged.
        /// </summary>
        public void OnDrag([NotNull] PointerEventData eventData)
        {
            // The delta is rounded per event, so moves under half a pixel count as 0 and are lost,
            // not carried over.
            _dragged?.Invoke(Mathf.RoundToInt(eventData.delta.x));
            UpdateCursor();
        }

        /// <inheritdoc />
        /// <summary>
        ///     The pointer has ended dragging.
        /// </summary>
        public void OnEndDrag([NotNull] PointerEventData _)
        {
            // OnEndDrag does not raise an event. Listeners only learn of the start and of each
            // movement.
            _dragging = false;
            UpdateCursor();
        }

        /// <inheritdoc />
        /// <summary>
        ///     The pointer is being dragged.
        /// </summary>
        /// <remarks>
        ///     Required for the `OnBeginDrag` callback to fire.
        /// </remarks>
        public void OnInitializePotentialDrag([NotNull] PointerEventData eventData)
        {
            // The drag threshold is turned off, so the drag starts at once and OnDrag reports even
            // the first pixel of movement.
            eventData.useDragThreshold = false;
        }

        /// <inheritdoc />
        public void OnPointerEnter(PointerEventData _)
        {
            _hovering = true;
            UpdateCursor();
        }

        /// <inheritdoc />
        public void OnPointerExit(PointerEventData _)
        {
            _hovering = false;
            UpdateCursor();
        }

        /// <summary>
        ///     Update the cursor to match the state of the handle.
        /// </summary>
        private void UpdateCursor()
        {
            // The resize cursor stays while dragging even after the pointer leaves the handle. It
            // is only restored once neither flag is set.
            if (_dragging || _hovering)
            {
                // The hotspot is the centre of the texture. A 32x32 cursor gives (16, 16). It
                // needs ResizeCursor to be assigned whenever the handle is hovered or dragged.
                Cursor.SetCursor(ResizeCursor, new Vector2(ResizeCursor!.width / 2f, ResizeCursor.height / 2f),
                    CursorMode.Auto);
            }
            else
            {
                // A null texture restores the system default cursor.
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }
        }
    }
}
