using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    /// Shows one flyout at a time. Showing another hides the open one first, and its hide callback
    /// runs whenever it closes. The component in the window closes a flyout on a click outside it.
    /// </summary>
    public sealed class FlyoutContainer : MonoBehaviour
    {
        private static GameObject current;
        private static Action currentOnHide;
        private static bool closeOnClickOutside;

        public static bool IsOpen => current != null;

        public static bool IsShowing(GameObject flyout) => current != null && current == flyout;

        public static void Show(GameObject flyout, Vector2? position = null, bool hideOnClickOutside = true, Action onHide = null)
        {
            Hide();
            current = flyout;
            currentOnHide = onHide;
            closeOnClickOutside = hideOnClickOutside;
            if (position.HasValue)
            {
                flyout.transform.position = position.Value;
            }
            flyout.SetActive(true);
            flyout.transform.SetAsLastSibling();
        }

        public static void Hide()
        {
            if (current == null)
            {
                return;
            }
            var flyout = current;
            var onHide = currentOnHide;
            current = null;
            currentOnHide = null;
            flyout.SetActive(false);
            onHide?.Invoke();
        }

        /// <summary>
        /// Lays the open flyout out again after its contents changed.
        /// </summary>
        public static void Refresh()
        {
            if (current != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)current.transform);
            }
        }

        private void Update()
        {
            if (current == null || !closeOnClickOutside || !Input.GetMouseButtonDown(0))
            {
                return;
            }
            if (!RectTransformUtility.RectangleContainsScreenPoint((RectTransform)current.transform, Input.mousePosition, null))
            {
                Hide();
            }
        }
    }
}
