/*
 * Tests that the finger-tracking toggle and the pipeline dropdown read the shared static Settings
 * when added next to their Toggle or TMP_Dropdown. They also check that user changes are written
 * back and that changes made to the settings elsewhere reach the controls.
 */
using Brilemex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// The finger-tracking toggle and the pipeline dropdown of the settings screen.
    /// </summary>
    public sealed class SettingsToggleTests
    {
        [Fact]
        public void FingerTrackingToggle_WritesItsSetting_AndTurningItOffClearsWristRotation()
        {
            // Both settings start true, so the test can see that turning finger tracking off also
            // clears the wrist-rotation setting.
            Settings.FingerTracking.Value = true;
            Settings.CopyWristRotationFromHandTracking.Value = true;
            var go = new GameObject("FingerTracking");
            var toggle = go.AddComponent<Toggle>();
            // Added after the Toggle on the same GameObject; the assert below shows that the
            // toggle takes the stored value at once.
            go.AddComponent<FingerTrackingToggle>();
            Assert.True(toggle.isOn); // shows the stored value

            toggle.isOn = false;
            Assert.False(Settings.FingerTracking.Value);
            Assert.False(Settings.CopyWristRotationFromHandTracking.Value);

            Settings.FingerTracking.Value = true; // a change elsewhere reaches the toggle
            Assert.True(toggle.isOn);
        }

        [Fact]
        public void PipelineDropdown_ShowsTheStoredPipeline_AndWritesThePickedOne()
        {
            Settings.CurrentPipeline.Value = MocapTools.MocapVersion.Third;
            var go = new GameObject("Pipeline");
            var dropdown = go.AddComponent<TMP_Dropdown>();
            go.AddComponent<PersistentSettingsPipeline>();
            Assert.Equal(3, dropdown.options.Count);
            Assert.Equal((int)MocapTools.MocapVersion.Third, dropdown.value);

            // Setting value raises the dropdown's change, and the option's index is written back
            // as the matching MocapVersion.
            dropdown.value = (int)MocapTools.MocapVersion.Older;
            Assert.Equal(MocapTools.MocapVersion.Older, Settings.CurrentPipeline.Value);
            // Settings are static and shared by the tests, so the pipeline is put back to Third
            // rather than left at Older.
            Settings.CurrentPipeline.Value = MocapTools.MocapVersion.Third;
        }
    }
}
