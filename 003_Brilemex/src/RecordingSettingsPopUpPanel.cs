/*
 * Keeps a pop-up's toggles and per-bone selection in step with the options of a Recording found in
 * the scene. Enabling the panel first copies the current options into the controls, then
 * subscribes to control changes and to the recording's OptionsChanged event. Disabling removes the
 * same listeners. A project change re-activates the panel, which runs that enable path again if
 * the panel was inactive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class RecordingSettingsPopUpPanel : MonoBehaviour, IPanel
    {
        [SerializeField] Toggle includeFingersToggle;
        [SerializeField] BoneSelectionVisualization customTrackingVisualization;
        [SerializeField] Toggle fullBodyTrackingToggle;
        [SerializeField] TMPro.TMP_Dropdown dropdown;
        /// <summary>
        /// Assigned only in CustomAwake and dereferenced by OnEnable and OnDisable, so CustomAwake
        /// has to run before the panel is first enabled.
        /// </summary>
        Recording recording;

        public void CustomAwake()
        {
            AppState.CurrentProjectChanged.AddListener(OnCurrentProjectChanged);
            // Includes inactive objects, so the Recording is found even while its GameObject is
            // switched off.
            recording = FindAnyObjectByType<Recording>(FindObjectsInactive.Include);
        }

        /// <summary>
        /// Ignores isOn: each change of the toggle flips the recording's preview rather than
        /// setting it to the toggle's value.
        /// </summary>
        void OnTrackingPointToggleValueChanged(bool isOn)
        {
            recording.TogglePreview();
        }
        /// <summary>
        /// Likewise flips data capture on each change instead of applying isOn.
        /// </summary>
        void OnTrackingTypeToggleValueChanged(bool isOn)
        {
            recording.ToggleCaptureData();
        }
        void OnVisualizedTrackedObjectSelectionChanged(BoneSelection boneSelection, bool isOn)
        {
            // The bone enum value is the index into TrackedBones, so the array needs an entry for
            // every bone the visualization offers.
            recording.Options.TrackedBones[(int)boneSelection.bone] = isOn;
        }

        /// <summary>
        /// Re-copies every bone toggle's current state into TrackedBones whenever the visualization
        /// reports its bones changed, rather than updating a single bone.
        /// </summary>
        void UpdateTrackedObjectVisualization()
        {
            foreach (var c in customTrackingVisualization.bones)
            {
                recording.Options.TrackedBones[(int)c.bone] = c.toggle.isOn;
            }
        }

        void OnDestroy()
        {
            AppState.CurrentProjectChanged.RemoveListener(OnCurrentProjectChanged);
        }

        void OnDisable()
        {
            // Mirrors every subscription made in OnEnable, so enabling the panel again does not
            // stack duplicate handlers.
            recording.OptionsChanged.RemoveListener(OnTrackingTypeChanged);
            fullBodyTrackingToggle.onValueChanged.RemoveListener(OnTrackingTypeToggleValueChanged);
            includeFingersToggle.onValueChanged.RemoveListener(OnTrackingPointToggleValueChanged);

            foreach (var a in customTrackingVisualization.bones)
            {
                a.onValueChanged.RemoveListener(OnVisualizedTrackedObjectSelectionChanged);
            }
            customTrackingVisualization.onBonesChanged.RemoveListener(UpdateTrackedObjectVisualization);

            dropdown.onValueChanged.RemoveListener(OnFingerTypeChanged);
        }

        void OnEnable()
        {
            // Syncs the controls before any listener is attached, so showing the initial state
            // runs no handler.
            OnTrackingTypeChanged();
            recording.OptionsChanged.AddListener(OnTrackingTypeChanged);
            fullBodyTrackingToggle.onValueChanged.AddListener(OnTrackingTypeToggleValueChanged);
            includeFingersToggle.onValueChanged.AddListener(OnTrackingPointToggleValueChanged);

            foreach (var a in customTrackingVisualization.bones)
            {
                a.onValueChanged.AddListener(OnVisualizedTrackedObjectSelectionChanged);
            }
            customTrackingVisualization.onBonesChanged.AddListener(UpdateTrackedObjectVisualization);

            dropdown.onValueChanged.AddListener(OnFingerTypeChanged);

            // Each control is shown only when its recording flag is set: the full-body toggle
            // follows RecordTimeline, the fingers toggle RecordCameras, and the bone picker
            // RecordTake.
            fullBodyTrackingToggle.gameObject.SetActive(recording.RecordTimeline);
            includeFingersToggle.gameObject.SetActive(recording.RecordCameras);
            customTrackingVisualization.gameObject.SetActive(recording.RecordTake);
        }

        void OnFingerTypeChanged(int index) { }

        void OnCurrentProjectChanged()
        {
            gameObject.SetActive(true);
        }

        void OnTrackingTypeChanged()
        {
            BoneToggleMap trackingSettings = recording.Options;
            // The no-notify setters keep pushed options from firing onValueChanged, which would
            // call the toggle handlers and flip the recording's state again.
            includeFingersToggle.SetIsOnWithoutNotify(trackingSettings.IsTrackingPointEnabled);
            fullBodyTrackingToggle.SetIsOnWithoutNotify(trackingSettings.IsTargetingTypeEnabled);

            foreach (BoneSelection boneSelection in customTrackingVisualization.bones)
            {
                boneSelection.toggle.SetIsOnWithoutNotify(trackingSettings.TrackedBones[(int)boneSelection.bone]);
            }
        }
    }
}
