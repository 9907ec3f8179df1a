/*
 * Groups the parts of one tab button: its badge, button, title, tooltip and content object, plus
 * two backgrounds that SetSelected switches between.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabButton : MonoBehaviour
    {
        public Image badge;

        [SerializeField] private Image activeBackground;
        [SerializeField] private Image inactiveBackground;
        
        public Button mainButton;
        public TMP_Text titleLabel;

        public OnHoverPrefabTooltip tooltip;
        public GameObject content;

        /// <summary>
        /// The two backgrounds always get opposite states, so exactly one of them is shown.
        /// </summary>
        public void SetSelected(bool isActive)
        {
            inactiveBackground.gameObject.SetActive(!isActive);
            activeBackground.gameObject.SetActive(isActive);
        }
    }
}
