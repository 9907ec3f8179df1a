/*
 * Builds a settings tab that lets the user request a sized camera bundle and turn auto-start on or
 * off for the cameras held by a VirtualCameraInstantiation found in Awake. OnEnable syncs the
 * toggle and subscribes to the button, the toggle and that object's Preparing and
 * VisibilityChanged events, and OnDisable removes the same listeners. RefreshCameras rewrites each
 * runtime camera's culling mask, clear flags and background, and tints the tab's indicator image
 * to match.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brilemex
{
    public sealed class TabVirtualCameraSettings : MonoBehaviour
    {
        [SerializeField] private Toggle autoStartToggle;
        [SerializeField] private TMPro.TMP_InputField mirrorScreenHeight;
        [SerializeField] private Button mirrorScreenSettings;
        [SerializeField] private Image cameraBackgroundColor;
        [SerializeField] private TMPro.TMP_InputField mirrorScreenWidth;

        /// <summary>
        /// Found once in Awake, inactive objects included; every other method dereferences it, so
        /// the scene must contain one.
        /// </summary>
        private VirtualCameraInstantiation virtualCameraInstantiation;
        /// <summary>
        /// Dark grey when auto-start is off and green when it is on, applied to both the indicator
        /// image and the camera backgrounds.
        /// </summary>
        private readonly Color32 cameraBackgroundOff = new Color32(41, 41, 41, 255);
        private readonly Color32 cameraBackgroundOn = new Color32(0, 160, 0, 255);

        void Awake()
        {
            virtualCameraInstantiation = FindAnyObjectByType<VirtualCameraInstantiation>(FindObjectsInactive.Include);
        }

        void OnDisable()
        {
            // Removes exactly the listeners OnEnable adds, so disabling and re-enabling the tab
            // does not stack duplicate handlers.
            mirrorScreenSettings.onClick.RemoveListener(MirrorScreenSettings);

            autoStartToggle.onValueChanged.RemoveListener(HandleToggleChanged);

            virtualCameraInstantiation.Preparing.RemoveListener(RefreshCameras);
            virtualCameraInstantiation.VisibilityChanged.RemoveListener(RefreshCameras);
        }

        void OnEnable()
        {
            // Sets the toggle from the stored state without raising onValueChanged, so enabling
            // the tab never changes AutoStart.
            autoStartToggle.SetIsOnWithoutNotify(virtualCameraInstantiation.AutoStart);
            mirrorScreenSettings.onClick.AddListener(MirrorScreenSettings);

            autoStartToggle.onValueChanged.AddListener(HandleToggleChanged);

            virtualCameraInstantiation.Preparing.AddListener(RefreshCameras);
            virtualCameraInstantiation.VisibilityChanged.AddListener(RefreshCameras);
        }

        private void MirrorScreenSettings()
        {
            // Both fields must parse as integers or nothing is created; zero and negative values
            // pass through unchanged.
            if (!int.TryParse(mirrorScreenWidth.text, out int width) || !int.TryParse(mirrorScreenHeight.text, out int height))
                return;

            virtualCameraInstantiation.CreateBundle(width, height);
        }

        public void HandleToggleChanged(bool isOn)
        {
            // The new value is the stored AutoStart flipped, and the cameras are then refreshed to
            // reflect it.
            virtualCameraInstantiation.AutoStart = !virtualCameraInstantiation.AutoStart;
            RefreshCameras();
        }

        public void RefreshCameras()
        {
            // Hidden clears bit 21 and sets bit 20 in each mask, and visible does the reverse; a
            // mask of 1<<21 (2097152) becomes 1<<20 (1048576) when hidden. Other layer bits are
            // left as they were.
            if (!virtualCameraInstantiation.IsVisible)
            {
                if (virtualCameraInstantiation.RuntimeCameras.Count > 0)
                {
                    foreach (Camera virtualCamera in virtualCameraInstantiation.RuntimeCameras)
                    {
                        virtualCamera.cullingMask &= ~(1 << 21);
                        virtualCamera.cullingMask |= (1 << 20);
                    }
                }
            }
            else
            {
                if (virtualCameraInstantiation.RuntimeCameras.Count > 0)
                {
                    foreach (Camera virtualCamera in virtualCameraInstantiation.RuntimeCameras)
                    {
                        virtualCamera.cullingMask |= (1 << 21);
                        virtualCamera.cullingMask &= ~(1 << 20);
                    }
                }
            }

            // Auto-start off adds layer 12 and clears to the skybox, while on removes layer 12 and
            // clears to solid green. Each mask edit only sets or clears a bit, so repeated
            // event-driven refreshes give the same result.
            if (!virtualCameraInstantiation.AutoStart)
            {
                cameraBackgroundColor.color = cameraBackgroundOff;

                if (virtualCameraInstantiation.RuntimeCameras.Count > 0)
                {
                    foreach (Camera virtualCamera in virtualCameraInstantiation.RuntimeCameras)
                    {
                        // Set the camera clear flags to skybox
                        virtualCamera.clearFlags = CameraClearFlags.Skybox;
                        virtualCamera.backgroundColor = cameraBackgroundOff;

                        // Set the instructions layer
                        virtualCamera.cullingMask |= (1 << 12);
                    }
                }
            }
            else
            {
                cameraBackgroundColor.color = cameraBackgroundOn;

                if (virtualCameraInstantiation.RuntimeCameras.Count > 0)
                {
                    foreach (Camera virtualCamera in virtualCameraInstantiation.RuntimeCameras)
                    {
                        // Set the camera clear flags to solid color
                        virtualCamera.clearFlags = CameraClearFlags.SolidColor;
                        virtualCamera.backgroundColor = cameraBackgroundOn;


                        // unSet the instructions layer
                        virtualCamera.cullingMask &= ~(1 << 12);
                    }
                }
            }
        }
    }
}
