/*
 * Save-preview name pop-up. LoadingOverlay.SavePreview_InputFieldValueChanged fills the name field
 * and shows the panel, and SavePreview_Accepted hides it. The accept button fires
 * SavePreview_Accepted itself, so a click closes the panel through that same event. The button and
 * input field handlers are attached only while the panel is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TextPopUpPanel : MonoBehaviour, IAwakeable
    {
        [SerializeField]
        private Button accept_Button;

        [SerializeField]
        private TMP_InputField nameInput_TMPUGUIBehaviour;

        private bool customInitRan;

        /// <summary>
        /// Unlike the enable-time handlers, these subscriptions last for the object's lifetime, so
        /// a hidden panel can still be reopened. The guard prevents duplicate subscriptions.
        /// </summary>
        public void CustomAwake()
        {
            if (customInitRan)
            {
                return;
            }

            customInitRan = true;
            LoadingOverlay.SavePreview_InputFieldValueChanged.AddListener(SetInputPlaceholderText);
            LoadingOverlay.SavePreview_Accepted.AddListener(ClosePopUpPanel);
        }

        private static void Accept_Button_OnClick()
        {
            LoadingOverlay.SavePreview_Accepted.Invoke();
        }

        private void OnDestroy()
        {
            LoadingOverlay.SavePreview_InputFieldValueChanged.RemoveListener(SetInputPlaceholderText);
            LoadingOverlay.SavePreview_Accepted.RemoveListener(ClosePopUpPanel);
        }

        private void OnDisable()
        {
            accept_Button.onClick.RemoveListener(Accept_Button_OnClick);
            nameInput_TMPUGUIBehaviour.onSelect.RemoveListener(InputHandlers.OnSearchSelected);
            nameInput_TMPUGUIBehaviour.onEndEdit.RemoveListener(InputHandlers.NotifyClipNameChanged);
        }

        private void OnEnable()
        {
            accept_Button.onClick.AddListener(Accept_Button_OnClick);
            nameInput_TMPUGUIBehaviour.onSelect.AddListener(InputHandlers.OnSearchSelected);
            nameInput_TMPUGUIBehaviour.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
        }

        private void ClosePopUpPanel()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets the field's actual text, replacing any earlier entry, and then shows the panel.
        /// </summary>
        private void SetInputPlaceholderText(string text)
        {
            nameInput_TMPUGUIBehaviour.text = text;
            gameObject.SetActive(true);
        }
    }
}
