/*
 * Pose-ripping settings pop-up that opens when LoadingOverlay.ConfigurePoseRipping fires. It keeps
 * a static RecordingFlags, VisibilityState, in step with the bone selection toggles and ties one
 * toggle to Settings.InterpolatePoses. CustomAwake has to run before the first OnEnable, because
 * OnEnable reads VisibilityState to restore the toggles. While the panel is enabled, bone changes
 * are written back into HumanBoneFlags, and disabling it removes those listeners.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class PoseRipSettingsPopUpPanel : MonoBehaviour, IAwakeable
    {
        [SerializeField]
        private BoneSelectionVisualization boneSelectionVisualization;

        [SerializeField]
        private Toggle highlightMismatchedReferenceFrames_Toggle;

        private CurrentProject currentProject;
        /// <summary>
        /// Being static, the chosen bones outlive this panel and can be read without a reference to
        /// it.
        /// </summary>
        public static RecordingFlags VisibilityState { get; private set; }

        public void CustomAwake()
        {
            LoadingOverlay.ConfigurePoseRipping.AddListener(EnablePoseRipPopUp);
            currentProject = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
            foreach (BoneSelection boneSelection in boneSelectionVisualization.SelectedBones)
            {
                // Toggles are set without notify so that no change handlers fire during setup.
                boneSelection.Toggle.SetIsOnWithoutNotify(true);
            }

            VisibilityState = new RecordingFlags(false, false, true);
            highlightMismatchedReferenceFrames_Toggle.SetIsOnWithoutNotify((bool)Settings.InterpolatePoses);
        }

        private void OnBoneSelectionChanged(BoneSelection boneSelection, bool isOn)
        {
            // The bone enum value indexes HumanBoneFlags, so the flags array must cover every bone
            // value the toggles use.
            VisibilityState.HumanBoneFlags[(int)boneSelection.Bone] = isOn;
        }

        /// <summary>
        /// Rereads every toggle, which covers changes that arrive through the visualization's
        /// Changed event rather than through per-bone events.
        /// </summary>
        private void OnBoneSelectionVisualizationUpdated()
        {
            foreach (BoneSelection boneSelection in boneSelectionVisualization.SelectedBones)
            {
                VisibilityState.HumanBoneFlags[(int)boneSelection.Bone] = boneSelection.Toggle.isOn;
            }
        }

        private void OnDestroy()
        {
            LoadingOverlay.ConfigurePoseRipping.RemoveListener(EnablePoseRipPopUp);
        }

        private void OnDisable()
        {
            foreach (BoneSelection boneSelection in boneSelectionVisualization.SelectedBones)
            {
                boneSelection.SelectionChanged.RemoveListener(OnBoneSelectionChanged);
            }

            boneSelectionVisualization.Changed.RemoveListener(OnBoneSelectionVisualizationUpdated);
            highlightMismatchedReferenceFrames_Toggle.onValueChanged.RemoveListener(HighlightMismatchedReferenceFrames_Toggle_OnValueChanged);
        }

        private void OnEnable()
        {
            foreach (BoneSelection boneSelection in boneSelectionVisualization.SelectedBones)
            {
                // Toggles are restored from the stored flags before the listeners are added, so
                // restoring does not feed back into OnBoneSelectionChanged.
                boneSelection.Toggle.SetIsOnWithoutNotify(VisibilityState.HumanBoneFlags[(int)boneSelection.Bone]);
            }

            foreach (BoneSelection boneSelection in boneSelectionVisualization.SelectedBones)
            {
                boneSelection.SelectionChanged.AddListener(OnBoneSelectionChanged);
            }

            boneSelectionVisualization.Changed.AddListener(OnBoneSelectionVisualizationUpdated);
            highlightMismatchedReferenceFrames_Toggle.SetIsOnWithoutNotify((bool)Settings.InterpolatePoses);
            highlightMismatchedReferenceFrames_Toggle.onValueChanged.AddListener(HighlightMismatchedReferenceFrames_Toggle_OnValueChanged);
        }

        private void HighlightMismatchedReferenceFrames_Toggle_OnValueChanged(bool isOn)
        {
            // Reads the toggle rather than the isOn argument; both hold the same value when the
            // event fires.
            Settings.InterpolatePoses.Value = highlightMismatchedReferenceFrames_Toggle.isOn;
        }

        private void EnablePoseRipPopUp()
        {
            gameObject.SetActive(true);
        }
    }
}
