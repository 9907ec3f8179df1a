using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Brilemex {

    /// Extends button components with an event that fires on a double click rather than a single click.
    [RequireComponent(typeof(Button))]
    public sealed class ButtonDoubleClickListener : MonoBehaviour, IPointerClickHandler
    {
        private Button button;
        private float? lastClickTime;
        /// Longest gap between the two clicks, in seconds
        [Tooltip("Longest gap between the two clicks, in seconds"), Range(0.01f, 0.5f)] public float MaxIntervalSeconds = 0.400f;
        public UnityEvent DoubleClicked = new UnityEvent();

        void Awake() { button = GetComponent<Button>(); }

        /// Click callback, firing the double click event when two clicks are close enough together
        public void OnPointerClick(PointerEventData eventData) {
            float currentClickTime = Time.unscaledTime;
            // Unscaled time keeps the interval working while the game is paused or time-scaled.
            // For example, clicks at 1.0 and 1.3 seconds fire with the 0.4 default.
            if (lastClickTime != null && currentClickTime - lastClickTime <= MaxIntervalSeconds) {
                // Clearing the stored time makes a third click start a new pair instead of firing
                // again.
                lastClickTime = null;
                // A non-interactable button still consumes the pair but raises no event.
                if (button.interactable) DoubleClicked.Invoke();
            }
            else {
                lastClickTime = currentClickTime;
            }
        }
    }
}
