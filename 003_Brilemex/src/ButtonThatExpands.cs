/*
 * Toggles between a collapsed and an expanded layout: one button click flips the active state of
 * three objects at once. Awake sets the starting state, with buttonObject2 shown and buttonPanel
 * and buttonObject1 hidden. The click listener exists only while the component is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex {
    public sealed class ButtonThatExpands : MonoBehaviour {
        [Header("Prefab transform name and header text setup")]
        public string PrefabName;
        public TMP_Text HeaderText;

        [SerializeField] GameObject buttonObject1;

        [SerializeField] GameObject buttonObject2;

        [SerializeField] Button buttonOpenOrCloseButtons;

        [SerializeField] GameObject buttonPanel;

        void Awake() {
            buttonObject2.SetActive(true);
            buttonPanel.SetActive(false);
            buttonObject1.SetActive(false);
        }

        void OnDisable() {
            // Remove event listener on button click
            buttonOpenOrCloseButtons.onClick.RemoveListener(ButtonExpandButtonsHandler);
        }

        void OnEnable() {
            // Setup event listener for a on button click
            buttonOpenOrCloseButtons.onClick.AddListener(ButtonExpandButtonsHandler);
        }

        /// <summary>
        /// Each object is inverted. Starting from Awake's state, buttonPanel and buttonObject1
        /// therefore stay in step with each other and opposite to buttonObject2, unless other code
        /// changes one of them.
        /// </summary>
        void ButtonExpandButtonsHandler() {
            buttonObject2.SetActive(!buttonObject2.activeSelf);
            buttonPanel.SetActive(!buttonPanel.activeSelf);
            buttonObject1.SetActive(!buttonObject1.activeSelf);
        }
    }
}
