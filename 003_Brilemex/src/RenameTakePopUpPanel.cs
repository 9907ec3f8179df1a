/*
 * Shows a pop-up for renaming the project's selected take when
 * LoadingOverlay.RenameTakePopUpOpened fires, prefilled with the take's current name. Rename
 * writes the field text to the take and closes, while Back closes without changes. Opening sets
 * InputHandlers.IsSuspended to false, and closing sets it to true.
 */
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{

    public sealed class RenameTakePopUpPanel : MonoBehaviour, IAwakeable
    {
        [SerializeField] Button backButton;
        [SerializeField] CurrentProject currentProject;
        [SerializeField] TMP_InputField inputField;
        [SerializeField] Button renameButton;
        /// <summary>
        /// Becomes true after the first CustomAwake, so later calls do not subscribe the listener
        /// again.
        /// </summary>
        bool firstRun;

        public void CustomAwake()
        {
            if (firstRun)
                return;

            firstRun = true;
            LoadingOverlay.RenameTakePopUpOpened.AddListener(OnCurrentProjectChanged);
        }

        void OnBackPressed()
        {
            gameObject.SetActive(false);
            InputHandlers.IsSuspended = true;
        }

        void OnDestroy()
        {
            LoadingOverlay.RenameTakePopUpOpened.RemoveListener(OnCurrentProjectChanged);
        }

        void OnDisable()
        {
            renameButton.onClick.RemoveListener(OnRenamePressed);
            backButton.onClick.RemoveListener(OnBackPressed);
        }

        void OnEnable()
        {
            renameButton.onClick.AddListener(OnRenamePressed);
            backButton.onClick.AddListener(OnBackPressed);
        }

        void OnCurrentProjectChanged()
        {
            // With no selected take, the event is ignored and the panel stays hidden.
            if (currentProject.ProjectData.SelectedTake == null)
            {
                return;
            }

            gameObject.SetActive(true);
            inputField.text = currentProject.ProjectData.SelectedTake.Name;
            InputHandlers.IsSuspended = false;
        }

        void OnRenamePressed()
        {
            // The text is stored unchanged, including empty or whitespace-only names.
            currentProject.ProjectData.SelectedTake.Name = inputField.text;
            OnBackPressed();
        }
    }
}
