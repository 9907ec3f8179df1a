/*
 * Tab header button that exposes its Button's click event to listeners and shows one of two images
 * to mark whether its tab is selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class MenuTabButton : MonoBehaviour
    {
        [SerializeField] private Button button;
        [SerializeField] private Image normal;
        [SerializeField] private Image active;
        
        public Button.ButtonClickedEvent ClickEvent => button.onClick;

        public void SetSelected(bool isActive)
        {
            normal.gameObject.SetActive(!isActive);
            active.gameObject.SetActive(isActive);
        }
    }
}
