/*
 * Modal panel that collects annotation text for one entity and, on confirm, submits a
 * MarkerCommand through UndoHistory.RunCommand; cancel only hides it. Open stores the target index
 * and clears the field before showing it, and the input-field listeners exist only while the panel
 * is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Brilemex
{
    public sealed class AddAnnotationPanel : MonoBehaviour
    {
        [SerializeField] private Button ConfirmButton;
        [SerializeField] private Button CancelButton;

        [SerializeField] private TMP_InputField TextInput;

        /// <summary>
        /// Set by Open and read when Confirm is clicked, so Open must run first for the command to
        /// target the intended entity.
        /// </summary>
        private int EntityIndex;

        public void Open(int entityIndex)
        {
            EntityIndex = entityIndex;
            TextInput.text = "";
            gameObject.SetActive(true);
        }

        private void Awake()
        {
            ConfirmButton.onClick.AddListener(() =>
            {
                UndoHistory.RunCommand(new MarkerCommand(EntityIndex, TextInput.text, Array.Empty<Vector2[]>()));
                                    
                gameObject.SetActive(false);
            });

            CancelButton.onClick.AddListener(() =>
            {
                gameObject.SetActive(false);                
            });
        }

        private void OnDisable()
        {
            TextInput.onSelect.RemoveListener(InputHandlers.OnSearchSelected);
            TextInput.onEndEdit.RemoveListener(InputHandlers.NotifyClipNameChanged);
        }

        private void OnEnable()
        {
            // Paired with the removals in OnDisable so that opening the panel again never stacks
            // duplicate handlers.
            TextInput.onSelect.AddListener(InputHandlers.OnSearchSelected);
            TextInput.onEndEdit.AddListener(InputHandlers.NotifyClipNameChanged);
        }
    }
}
