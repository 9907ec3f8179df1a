/*
 * Binds six UI buttons to fixed camera views on a UnityLikeCamera, one view per button. Listeners
 * are added in OnEnable and removed in OnDisable, so disabling and re-enabling the component does
 * not stack duplicate handlers. The first button frames the renderers from the front, and the
 * second frames the bones from the front. The third to sixth buttons frame the renderers from the
 * back, left, right and below.
 */
namespace Brilemex
{
    using UnityEngine;
    using UnityEngine.UI;

    public sealed class CameraPresets : MonoBehaviour
    {
        [SerializeField] private Button firstPresetButton;
        [SerializeField] private Button secondPresetButton;
        [SerializeField] private Button thirdPresetButton;
        [SerializeField] private Button fourthPresetButton;
        [SerializeField] private Button fifthPresetButton;
        [SerializeField] private Button sixthPresetButton;
        [SerializeField] private UnityLikeCamera unityLikeCamera;

        public void OnFirstPresetClicked()
        {
            unityLikeCamera.ViewRenderersFront();
        }

        /// <summary>
        /// None of the serialized buttons is wired to this handler here. It frames the renderers
        /// from above and runs only when something else calls it.
        /// </summary>
        public void OnSeventhPresetClicked()
        {
            unityLikeCamera.ViewRenderersAbove();
        }

        public void OnSecondPresetClicked()
        {
            unityLikeCamera.ViewBonesFront();
        }

        public void OnThirdPresetClicked()
        {
            unityLikeCamera.ViewRenderersBack();
        }

        public void OnFourthPresetClicked()
        {
            unityLikeCamera.ViewRenderersLeft();
        }

        public void OnFifthPresetClicked()
        {
            unityLikeCamera.ViewRenderersRight();
        }

        public void OnSixthPresetClicked()
        {
            unityLikeCamera.ViewRenderersBelow();
        }

        private void OnDisable()
        {
            secondPresetButton.onClick.RemoveListener(OnSecondPresetClicked);
            thirdPresetButton.onClick.RemoveListener(OnThirdPresetClicked);
            firstPresetButton.onClick.RemoveListener(OnFirstPresetClicked);
            fourthPresetButton.onClick.RemoveListener(OnFourthPresetClicked);
            fifthPresetButton.onClick.RemoveListener(OnFifthPresetClicked);
            sixthPresetButton.onClick.RemoveListener(OnSixthPresetClicked);
        }

        private void OnEnable()
        {
            // The registration order differs from the button numbering but has no effect, since
            // each button gets its own single handler.
            secondPresetButton.onClick.AddListener(OnSecondPresetClicked);
            thirdPresetButton.onClick.AddListener(OnThirdPresetClicked);
            firstPresetButton.onClick.AddListener(OnFirstPresetClicked);
            fourthPresetButton.onClick.AddListener(OnFourthPresetClicked);
            fifthPresetButton.onClick.AddListener(OnFifthPresetClicked);
            sixthPresetButton.onClick.AddListener(OnSixthPresetClicked);
        }
    }
}
