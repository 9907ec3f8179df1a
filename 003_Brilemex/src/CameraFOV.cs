/*
 * Binds a slider to the camera field-of-view setting: slider moves write the setting, and a
 * Reaction, created on enable and disposed on disable, copies the setting into the slider
 * silently.
 */
namespace Brilemex;

using UnityEngine;
using UnityEngine.UI;

public sealed class CameraFOV : MonoBehaviour
{
    [SerializeField]
    private CustomSlider2 FOVSlider;

    private Reaction FOVChangedHandler;

    private void Start()
    {
        this.FOVSlider.ValueChanged += value =>
        {
            Settings.CameraFov.Value = value;
        };
    }

    private void OnEnable()
    {
        this.FOVChangedHandler = new Reaction(() =>
        {
            this.FOVSlider.SetValueWithoutNotify((float)Settings.CameraFov);
        }, null, null);
    }

    private void OnDisable()
    {
        this.FOVChangedHandler.Dispose();
    }
}
