using UnityEngine;

namespace Brilemex
{
    /// <summary>
    /// Floor correction acts only on ik_history[0]: pz sets the root height, while px, py and Yaw
    /// set the x, y and z root rotation.
    /// </summary>
    public sealed class TabFloorCorrection : MonoBehaviour
    {
        // Line renderers for visualization
        [UnityEngine.Serialization.FormerlySerializedAs("motionCurve")]
        [SerializeField] private FeetLineRendererVisualization feet_line_renderer;

        // Button for resetting all corrections to default values
        [SerializeField] private UnityEngine.UI.Button reset_all_button;

        // Channel sliders: px drives root rotation x, pz drives root height
        [SerializeField] private CustomSlider px_channel;
        /// <summary>
        /// pz writes root position y, not a rotation, so it is handled in on_pz and not through
        /// SetRootOffset.
        /// </summary>
        [SerializeField] private CustomSlider pz_channel;
        // py drives root rotation y
        [SerializeField] private CustomSlider py_channel;

        // Yaw drives root rotation z
        [SerializeField] private CustomSlider Yaw_channel;


        // Reference to the current project for accessing selected clip
        private CurrentProject current_project;

        // Root rotation offset being edited by the sliders
        private Vector3 _rootOffsetTemp;



        // Unity Awake method - called when script instance is being loaded
        private void Awake()
        {
            // Find the current project component in the scene
            current_project = FindAnyObjectByType<CurrentProject>(FindObjectsInactive.Include);
        }

        // Unity OnDisable method - called when script becomes disabled
        private void OnDisable()
        {
            // Remove event listeners to prevent unintended calls
            current_project.SelectedBrilemexChanged -= OnSelectedClipUpdated;
            // Each removal must match its AddListener in OnEnable, or listeners would stack up
            // each time the tab is reopened.
            pz_channel.slider.onValueChanged.RemoveListener(on_pz);
            py_channel.slider.onValueChanged.RemoveListener(on_py);
            Yaw_channel.slider.onValueChanged.RemoveListener(on_yaw);
            px_channel.slider.onValueChanged.RemoveListener(on_px);
            reset_all_button.onClick.RemoveListener(OnResetAllPressed);

            // Hide the feet visualization when the tab is closed
            feet_line_renderer.Hide();
        }

        // Unity OnEnable method - called when script becomes enabled
        private void OnEnable()
        {
            // Subscribe to project events when script becomes active
            current_project.SelectedBrilemexChanged += OnSelectedClipUpdated;
            px_channel.slider.onValueChanged.AddListener(on_px);
            pz_channel.slider.onValueChanged.AddListener(on_pz);
            py_channel.slider.onValueChanged.AddListener(on_py);
            Yaw_channel.slider.onValueChanged.AddListener(on_yaw);
            reset_all_button.onClick.AddListener(OnResetAllPressed);

            // Initialize UI with current clip values when script becomes active
            OnSelectedClipUpdated();
        }

        // Method called when reset all corrections button is pressed
        // Resets all corrections to default (zero) values
        private void OnResetAllPressed()
        {
            // Ensure there are clips available to modify
            if (current_project.ik_history.Count > 0)
            {

                // Reset UI sliders to zero values without triggering events
                px_channel.SetValueWithoutNotify(0f);
                // Sliders are reset without notify so the handlers do not each run a Recalculate;
                // the offsets are zeroed directly and recalculated once.
                pz_channel.SetValueWithoutNotify(0f);
                py_channel.SetValueWithoutNotify(0f);
                Yaw_channel.SetValueWithoutNotify(0f);

                // The cached rotation must be cleared too, or the next rotation slider would write
                // the old values back into the other two axes.
                _rootOffsetTemp = Vector3.zero;

                // Apply the zero offsets to the selected clip
                current_project.ik_history[0].root_offset_position = Vector3.zero;
                // Position is replaced as a whole, so reset zeroes x and z along with the height
                // that pz controls.
                current_project.ik_history[0].root_offset_rotation = Vector3.zero;
                // With an empty ik_history the sliders keep their values and nothing is
                // recalculated.
                current_project.brilemex_moments.Recalculate(true);
            }
        }


        // Method called when the py slider value changes
        // Updates the Y-axis rotation offset based on slider input
        private void on_py(float value)
        {
            // Axis 1 is the y rotation component; the axis numbers must stay within 0 to 2 or
            // SetRootOffset throws.
            SetRootOffset(1, value);

        }

        // Method called when TAB foot height slider changes
        // Updates the Y-axis position offset based on slider input
        private void on_pz(float value)
        {
            // Ensure there are clips available to modify
            if (current_project.ik_history.Count > 0)
            {
                // Copy, change and write back because Vector3 is a struct; this keeps x and z and
                // replaces only the height.
                var temp = current_project.ik_history[0].root_offset_position;

                temp.y = value;

                current_project.ik_history[0].root_offset_position = temp;
                // The feet lines are updated before Recalculate, the same order used in
                // SetRootOffset.
                feet_line_renderer.ApplyCorrection();
                // Update project state to reflect changes
                current_project.brilemex_moments.Recalculate(true);
            }
        }

        // Method called when TAB rotation around lateral axis changes
        // Updates the X-axis rotation offset based on slider input
        private void on_px(float value)
        {
            // Axis 0 is the x rotation component.
            SetRootOffset(0, value);
        }

        // Method called when TAB Yaw slider value changes
        // Updates the Z-axis rotation offset based on slider input
        private void on_yaw(float value)
        {
            // Axis 2 is the z rotation component.
            SetRootOffset(2, value);
        }

        // Method to set the root offset for a specific axis
        // axis: 0 for X, 1 for Y, 2 for Z
        // value: The new offset value for the specified axis
        private void SetRootOffset(int axis, float value)
        {
            // Ensure there are clips available to modify
            if (current_project.ik_history.Count > 0)
            {
                // Update the appropriate component of the stored root offset
                switch (axis)
                {
                    // Only the cached vector is changed; the other two axes keep what
                    // OnSelectedClipUpdated or earlier slider moves left there.
                    case 0:  // X-axis (rotation around lateral axis)
                        _rootOffsetTemp.x = value;
                        break;
                    case 1:  // Y-axis (rotation around vertical axis)
                        _rootOffsetTemp.y = value;
                        break;
                    case 2:   // Z - axis(rotation around forward axis)
                        _rootOffsetTemp.z = value;
                        break;
                    default:
                        // Only the three slider handlers call this, passing 0, 1 or 2, so this
                        // branch is reached only if a new caller passes another axis.
                        throw new System.ArgumentOutOfRangeException(nameof(axis), axis, null);
                }

                // Root rotation offset to apply
                var combinedOffset = _rootOffsetTemp;

                // Apply the calculated offsets to the brilemex clip
                var clip = current_project.ik_history[0];
                // The whole cached vector is written back, so the cache must match the clip before
                // any slider moves; OnSelectedClipUpdated sets it up.
                clip.root_offset_rotation = combinedOffset;

                feet_line_renderer.ApplyCorrection();

                // Update project state to reflect the changes
                current_project.brilemex_moments.Recalculate(true);
            }
        }

        // Method to update the UI sliders with values from the currently selected clip
        // Called when a new clip is selected to synchronize the UI with the clip's current state
        private void OnSelectedClipUpdated()
        {
            // Ensure there are clips available and the current clip is valid
            if (current_project.ik_history.Count > 0)
            {
                // The clip is read fresh every time, so switching brilemexs reloads the cache
                // and the sliders from the new clip.
                var currentClip = current_project.ik_history[0];

                // The cache is loaded before any slider can change, so the next single-axis edit
                // keeps the clip's other two rotation components.
                _rootOffsetTemp = currentClip.root_offset_rotation;

                // Update UI sliders to reflect the current clip's correction values
                // Rotation offsets are shown on px, py and Yaw
                px_channel.SetValueWithoutNotify(currentClip.root_offset_rotation.x);
                // Set without notify so loading values does not write back into the clip or run
                // Recalculate.
                py_channel.SetValueWithoutNotify(currentClip.root_offset_rotation.y);
                Yaw_channel.SetValueWithoutNotify(currentClip.root_offset_rotation.z);

                // Root height is shown on pz
                pz_channel.SetValueWithoutNotify(currentClip.root_offset_position.y);
            }

            // The lines are rebuilt and corrected even when ik_history is empty, and the order is
            // Rebuild first, then ApplyCorrection.
            feet_line_renderer.Rebuild();
            feet_line_renderer.ApplyCorrection();
        }
    }
}
