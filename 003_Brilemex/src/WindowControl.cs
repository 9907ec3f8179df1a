using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// Simple UI delegate used by the Window. It basically only controls the locking and unlocking of the window dragging, including the showing and hiding.
    /// </summary>
    public sealed class WindowControl : MonoBehaviour
    {
        public UIElementHandleDragger Dragger;    
        public Button LockButton;
        public Button UnlockButton;

        public void Awake()
        {
            // This overwrites any Dragger assigned in the inspector, so the component must be on
            // the same GameObject or Lock and Unlock will fail.
            Dragger = GetComponent<UIElementHandleDragger>();
        }

        /// <summary>
        /// Resets the window to the center and hides it.
        /// </summary>
        public void ResetAndHide()
        {
            // A zero anchoredPosition puts the window on its anchor, which is the center only when
            // the anchors are centered.
            gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            gameObject.SetActive(false);
        }

        public void Lock()
        {
            LockButton.gameObject.SetActive(false);
            UnlockButton.gameObject.SetActive(true);
            // Turning the dragger off stops its Update, so the window cannot move. Pointer
            // callbacks can still set the drag flag, which resumes after Unlock.
            Dragger.enabled = false;
        }

        public void ResetAndShow()
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            gameObject.SetActive(true);
        }

        public void ResetAndToggle()
        {
            gameObject.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
            // activeSelf is used rather than activeInHierarchy, so the toggle follows this
            // object's own flag even when a parent is inactive.
            gameObject.SetActive(!gameObject.activeSelf);
        }

        public void Unlock()
        {
            LockButton.gameObject.SetActive(true);
            UnlockButton.gameObject.SetActive(false);
            Dragger.enabled = true;
        }
    }
}
