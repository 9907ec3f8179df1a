using UnityEngine;
using UnityEngine.EventSystems;

namespace Brilemex
{
    /// <summary>
    /// Moves this panel above its siblings when it is clicked, enabled, or its drag handle is
    /// pressed.
    /// </summary>
    public sealed class BringToFront : MonoBehaviour, IPointerDownHandler
    {
        private DraggableHandle DraggableHandle;       
        private RectTransform RectTransform; // The panel to show to the user

        public void OnPointerDown(PointerEventData eventData)
        {
            RectTransform.SetAsLastSibling(); // Brings the panel to the front (top of the UI stack)
        }

        private void Awake()
        {
            if (RectTransform == null)
                RectTransform = transform.GetComponent<RectTransform>();

            // The handle may sit on an inactive child, hence true; without a handle only direct
            // clicks bring the panel forward.
            DraggableHandle = GetComponentInChildren<DraggableHandle>(true);
            if (DraggableHandle != null)
            {
                DraggableHandle.PointerDownCallback += OnPointerDown;
            }
        }

        private void OnEnable()
        {         
            // Reopening a panel also puts it on top, so it is never shown behind others.
            RectTransform.SetAsLastSibling();
        }
    }
}
