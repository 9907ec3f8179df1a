/*
 * Wires three buttons to the import calls of a CurrentProject assigned in the inspector: models
 * import a character, animations import animations, and audio imports audio.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabImportOwnAssets : MonoBehaviour
    {
        [SerializeField] private CurrentProject currentProject;

        [SerializeField] private Button animationsButton;
        [SerializeField] private Button audioButton;
        [SerializeField] private Button modelsButton;

        /// <summary>
        /// The listeners are added once here and are never removed.
        /// </summary>
        private void Awake()
        {
            modelsButton.onClick.AddListener(() => currentProject.ImportCharacter());
            animationsButton.onClick.AddListener(() => currentProject.ImportAnimations());
            audioButton.onClick.AddListener(() => currentProject.ImportAudio());
        }
    }
}
