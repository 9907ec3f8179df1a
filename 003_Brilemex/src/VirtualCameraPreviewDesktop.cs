/*
 * Turns hotkeys into movements of the camera target every frame. Nothing happens while the app is
 * blocked. Cursor lock and the rotation keys act once per press. The translation keys act on every
 * frame they are held, so movement continues while the key stays down. PreviewCamera is the camera
 * the tab switcher captures for screenshots.
 */
using UnityEngine;

namespace Brilemex
{
    public sealed class VirtualCameraPreviewDesktop : MonoBehaviour
    {
        public Camera PreviewCamera;
        [SerializeField] UnityLikeCameraController unityCameraController;

        void Update()
        {
            // Returning early drops every hotkey for the frame, including the cursor-lock toggle.
            if (AppState.IsBlocked) return;

            if (HotkeyInput.k_toggleCursorLock.IsPressedThisFrame()) unityCameraController.CameraTarget.ToggleCursorLock();
            if (HotkeyInput.k_pitchUp.IsPressedThisFrame()) unityCameraController.CameraTarget.ComputeInstantaneous_PitchUp();
            if (HotkeyInput.k_pitchDown.IsPressedThisFrame()) unityCameraController.CameraTarget.ComputeInstantaneous_PitchDown();
            if (HotkeyInput.k_yawLeft.IsPressedThisFrame()) unityCameraController.CameraTarget.ComputeInstantaneous_YawLeft();
            if (HotkeyInput.k_yawRight.IsPressedThisFrame()) unityCameraController.CameraTarget.ComputeInstantaneous_YawRight();
            if (HotkeyInput.k_rollLeft.IsPressedThisFrame()) unityCameraController.CameraTarget.ComputeInstantaneous_RollLeft();
            if (HotkeyInput.k_rollRight.IsPressedThisFrame()) unityCameraController.CameraTarget.ComputeInstantaneous_RollRight();
            // IsHeld instead of a press check makes each held frame add another translation step.
            if (HotkeyInput.k_translateUp.IsHeld()) unityCameraController.CameraTarget.ComputeInstantaneous_TranslateUp();
            if (HotkeyInput.k_translateDown.IsHeld()) unityCameraController.CameraTarget.ComputeInstantaneous_TranslateDown();
            if (HotkeyInput.k_translateForward.IsHeld()) unityCameraController.CameraTarget.ComputeInstantaneous_TranslateForward();
            if (HotkeyInput.k_translateBackward.IsHeld()) unityCameraController.CameraTarget.ComputeInstantaneous_TranslateBack();
            if (HotkeyInput.k_translateLeft.IsHeld()) unityCameraController.CameraTarget.ComputeInstantaneous_TranslateLeft();
            if (HotkeyInput.k_translateRight.IsHeld()) unityCameraController.CameraTarget.ComputeInstantaneous_TranslateRight();
        }
    }
}
