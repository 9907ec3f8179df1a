/*
 * Connects the load, new, save and save-as buttons to a CurrentProject found in the scene during
 * Awake. Listeners are added in OnEnable and removed in OnDisable. New runs as a coroutine that
 * shows a loading overlay while the project is reset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabProject : MonoBehaviour
    {
        [SerializeField] private Button loadButton;
        [SerializeField] private Button newButton;
        [SerializeField] private Button saveAsButton;
        [SerializeField] private Button saveButton;

        private CurrentProject currentProject;

        private void Awake()
        {
            // Inactive objects are searched too, so a disabled CurrentProject is still found.
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        private void Load()
        {
            currentProject.OpenProject();
        }

        private void New()
        {
            StartCoroutine(CreatingNew());
        }
        
        private IEnumerator CreatingNew()
        {
            // The overlay handle is disposed once ResetProject returns, one frame after the
            // overlay was shown.
            using (LoadingOverlay.Display("Creating new project..."))
            {
                yield return null; // give a frame to display the info!
                currentProject.ResetProject();
            }
        }

        /// <summary>
        /// This mirrors OnEnable, so disabling and then re-enabling the tab does not attach each
        /// handler twice.
        /// </summary>
        private void OnDisable()
        {
            loadButton.onClick.RemoveListener(Load);
            newButton.onClick.RemoveListener(New);
            saveButton.onClick.RemoveListener(Save);
            saveAsButton.onClick.RemoveListener(SaveAs);
        }

        private void OnEnable()
        {
            loadButton.onClick.AddListener(Load);
            newButton.onClick.AddListener(New);
            saveButton.onClick.AddListener(Save);
            saveAsButton.onClick.AddListener(SaveAs);
        }

        private void Save()
        {
            currentProject.SaveProject();
        }

        private void SaveAs()
        {
            currentProject.SaveProjectAs();
        }
    }
}
