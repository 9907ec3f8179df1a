/*
 * Binds a Toggle to the setting that copies wrist rotation from hand tracking, subscribing from
 * Awake to OnDestroy and resyncing silently on each enable.
 */
namespace Brilemex;

using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public sealed class WristTrackingToggle : MonoBehaviour
{
    private Toggle Toggle;

    private void Awake()
    {
        this.Toggle = base.GetComponent<Toggle>();
        
        Settings.CopyWristRotationFromHandTracking.Changed += this.UpdateToggle;
        
        this.Toggle.onValueChanged.AddListener(this.HandleValueChanged);
    }

    private void OnDestroy()
    {
        Settings.CopyWristRotationFromHandTracking.Changed -= this.UpdateToggle;
    }

    private void OnEnable()
    {
        this.UpdateToggle();
    }

    private void UpdateToggle()
    {
        this.Toggle.SetIsOnWithoutNotify(Settings.CopyWristRotationFromHandTracking.Value);
        this.Toggle.interactable = !Settings.CopyWristRotationFromHandTracking.IsLocked;
    }

    private void HandleValueChanged(bool value)
    {
        // Turning wrist copying on forces finger tracking on if it was off; turning it off leaves
        // finger tracking as it is.
        if (this.Toggle.isOn && !Settings.FingerTracking.Value)
            Settings.FingerTracking.Value = true;
        
        Settings.CopyWristRotationFromHandTracking.Value = this.Toggle.isOn;
    }
}
