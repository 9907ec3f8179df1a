/*
 * Swaps between two mode buttons around a flyout: pressing the editor-mode button hides that
 * button, shows the animator-mode button and opens the flyout, and when the flyout hides, the
 * buttons swap back.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    /// <summary>
    ///     Simple, little switcher to the presets of the pose editor.
    /// </summary>
    public sealed class PoseEditorPresets : MonoBehaviour
    {
        [SerializeField] private Button _buttonEditorMode;
        [SerializeField] private Button _buttonAnimatorMode;

        [SerializeField] private GameObject _flyoutShowThroughDimensionEditor;

        void Awake()
        {
            // Only the editor-mode button gets a listener here; the animator-mode button is only
            // shown or hidden.
            _buttonEditorMode.onClick.AddListener(HandleShowThroughDimensionFlyout);
        }
        
        private void HandleShowThroughDimensionFlyout()
        {
            _buttonEditorMode.gameObject.SetActive(false);
            _buttonAnimatorMode.gameObject.SetActive(true);
            
            FlyoutContainer.Show(_flyoutShowThroughDimensionEditor, null, true, onHide: () =>
            {
                _buttonEditorMode.gameObject.SetActive(true);
                _buttonAnimatorMode.gameObject.SetActive(false);
            }
            );
        }
    }
}
