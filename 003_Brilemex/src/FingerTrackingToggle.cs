/*
 * Keeps a UI toggle in two-way sync with the finger tracking setting. Setting changes update the
 * toggle without raising its event, and user clicks write back to the setting. Turning finger
 * tracking off also clears wrist-rotation copying.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brilemex
{
    [RequireComponent(typeof(Toggle))]
    public sealed class FingerTrackingToggle : MonoBehaviour
    {
        private Toggle toggleComponent;
        
        private void Awake()
        {
            toggleComponent = GetComponent<Toggle>();
            // The handler is added in Awake and removed in OnDestroy, so setting changes still
            // reach the toggle while this component is disabled.
            Settings.FingerTracking.Changed += OnUserSettingsChanged;
            toggleComponent.onValueChanged.AddListener(OnToggleValueChanged);
        }
        
        private void OnDestroy()
        {
            Settings.FingerTracking.Changed -= OnUserSettingsChanged;
        }

        private void OnEnable()
        {
            // Refreshes on every enable, including the first, because Awake only subscribes.
            OnUserSettingsChanged();
        }
        
        private void OnUserSettingsChanged()
        {
            // SetIsOnWithoutNotify keeps this refresh from calling OnToggleValueChanged and
            // writing the value straight back.
            toggleComponent.SetIsOnWithoutNotify(Settings.FingerTracking.Value);
            toggleComponent.interactable = !Settings.FingerTracking.IsLocked;
        }
        
        private void OnToggleValueChanged(bool value)
        {
            // Reads isOn rather than the argument. When the toggle is off, wrist-rotation copying
            // is switched off before finger tracking itself is set.
            if (!toggleComponent.isOn && Settings.CopyWristRotationFromHandTracking.Value)
            {
                Settings.CopyWristRotationFromHandTracking.Value = false;
            }

            Settings.FingerTracking.Value = toggleComponent.isOn;
        }
    }
}
