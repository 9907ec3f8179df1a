/*
 * Binds a Toggle to the VTuber mode setting and raises Toggled after each user change. Both
 * subscriptions live from OnEnable to OnDisable, and the toggle is synced silently before
 * listening starts.
 */
namespace Brilemex;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public sealed class VTuberModeToggle : MonoBehaviour
{
    public readonly UnityEvent Toggled = new UnityEvent();

    [SerializeField]
    private Toggle Toggle;
    
    private void OnDisable()
    {
        this.Toggle.onValueChanged.RemoveListener(this.HandleVTuberModeChanged);
        
        Settings.VTuberMode.Changed -= this.UpdateToggle;
    }

    private void OnEnable()
    {
        this.UpdateToggle();
        
        this.Toggle.onValueChanged.AddListener(this.HandleVTuberModeChanged);
        
        Settings.VTuberMode.Changed += this.UpdateToggle;
    }

    private void UpdateToggle()
    {
        this.Toggle.SetIsOnWithoutNotify((bool)Settings.VTuberMode);
        this.Toggle.interactable = !Settings.VTuberMode.IsLocked;
    }

    private void HandleVTuberModeChanged(bool value)
    {
        Settings.VTuberMode.Value = this.Toggle.isOn;

        // Raised after the setting is written, so listeners see the new value.
        this.Toggled.Invoke();
    }
}
