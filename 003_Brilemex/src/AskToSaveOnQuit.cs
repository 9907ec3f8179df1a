/*
 * Intercepts the application's quit request to show an exit dialog, and quits after the user picks
 * one of its buttons. Awake hooks WantsToQuit into Application.wantsToQuit outside the editor and
 * wires the three buttons and the project's PathChanged event. The save buttons set isQuitting and
 * start a save; when the project later raises PathChanged, OnProjectPathChanged sees the flag and
 * quits.
 */
namespace Brilemex
{
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class AskToSaveOnQuit : MonoBehaviour
    {
        [SerializeField] private Button exitWithoutSavingButton;
        [SerializeField] private GameObject exitGO;
        [SerializeField] private Button saveAndQuitButton;
        [SerializeField] private Button saveAsAndQuitButton;

        private CurrentProject project;
        private bool isQuitting = false;

        /// <summary>
        /// Returning false cancels the pending quit. That happens when a project is loaded and not
        /// dirty, and the exit dialog is shown instead; otherwise the quit proceeds.
        /// </summary>
        private bool WantsToQuit()
        {
            if (project != null && project.IsLoaded && !project.IsDirty)
            {
                exitGO.SetActive(true);
                return false;
            }
            else
            {
                return true;
            }
        }

        private void Quit()
        {
            if (!Application.isEditor)
            {
                // The handler is removed first; otherwise WantsToQuit would run again during
                // Application.Quit and could cancel it by reopening the dialog.
                Application.wantsToQuit -= WantsToQuit;
            }
            Application.Quit();
        }

        private void Awake()
        {
            project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);

            if (!Application.isEditor)
            {
                Application.wantsToQuit += WantsToQuit;
            }
            saveAndQuitButton.onClick.AddListener(OnSaveAndQuitButton);
            saveAsAndQuitButton.onClick.AddListener(OnSaveAsAndQuitButton);
            exitWithoutSavingButton.onClick.AddListener(Quit);
            project.PathChanged.AddListener(OnProjectPathChanged);
        }

        private void OnDestroy()
        {
            saveAndQuitButton.onClick.RemoveListener(OnSaveAndQuitButton);
            saveAsAndQuitButton.onClick.RemoveListener(OnSaveAsAndQuitButton);
            exitWithoutSavingButton.onClick.RemoveListener(Quit);
            project.PathChanged.RemoveListener(OnProjectPathChanged);

            if (!Application.isEditor)
            {
                Application.wantsToQuit -= WantsToQuit;
            }
        }

        private void OnProjectPathChanged()
        {
            if (isQuitting)
            {
                Quit();
            }
        }

        private void OnSaveAsAndQuitButton()
        {
            exitGO.SetActive(false);
            isQuitting = true;
            project.SaveProjectAs();
        }

        private void OnSaveAndQuitButton()
        {
            exitGO.SetActive(false);
            // The flag is set before the save so that a PathChanged raised during saving still
            // reaches Quit.
            isQuitting = true;
            project.SaveProject();
        }
    }
}
