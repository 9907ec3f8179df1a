using Brilemex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Brilemex.Tests
{
    /// <summary>
    /// The finger-tracking toggle of the settings screen.
    /// </summary>
    public sealed class SettingsToggleTests
    {
        [Fact]
        public void FingerTrackingToggle_WritesItsSetting_AndTurningItOffClearsWristRotation()
        {
            Settings.FingerTracking.Value = true;
            Settings.CopyWristRotationFromHandTracking.Value = true;
            var go = new GameObject("FingerTracking");
            var toggle = go.AddComponent<Toggle>();
            go.AddComponent<FingerTrackingToggle>();
            Assert.True(toggle.isOn); // shows the stored value

            toggle.isOn = false;
            Assert.False(Settings.FingerTracking.Value);
            Assert.False(Settings.CopyWristRotationFromHandTracking.Value);

            Settings.FingerTracking.Value = true; // a change elsewhere reaches the toggle
            Assert.True(toggle.isOn);
        }
    }
}
