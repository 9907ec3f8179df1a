/*
 * Moves this object with the pointer while its handle is held: pointer down stores the gap between
 * object and pointer, and each frame places the object at pointer plus that gap until pointer up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    /// <summary>
    /// Simple UI element dragger.
    /// </summary>
    public sealed class UIElementHandleDragger : MonoBehaviour
    {
        public DraggableHandle Handle;
        
        private bool _beingDragged;
        private Vector2 _offset;

        public void OnHandlePointerDown(PointerEventData ped)
        {
            // Keeping the offset stops the object from jumping so that its origin sits under the
            // pointer at drag start.
            _offset = new Vector2(transform.position.x, transform.position.y) - new Vector2(BrilemexCanvasScaler.GetMousePositionInches().x, BrilemexCanvasScaler.GetMousePositionInches().y);
            _beingDragged = true;
        }

        public void OnHandlePointerUp(PointerEventData ped)
        {
            _beingDragged = false;
        }

        // Start is called before the first frame update.
        void Start()
        {
            // Both callbacks are needed; without the up callback the object would keep following
            // the pointer.
            Handle.PointerDownCallback += OnHandlePointerDown;
            Handle.PointerUpCallback += OnHandlePointerUp;
        }

        // Update is called once per frame
        void Update()
        {
            if (_beingDragged)
            {
                Vector2 mousePositionOnScreen = BrilemexCanvasScaler.GetMousePositionInches();
                transform.position = new Vector2(mousePositionOnScreen.x, mousePositionOnScreen.y) + _offset;
            }
        }
    }
}
