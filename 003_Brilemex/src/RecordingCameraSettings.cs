using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    /// <summary>
    /// Per-camera recording settings; ApplyConfig must run before any member that touches the
    /// capture object, since it is created there.
    /// </summary>
    public sealed class RecordingCameraSettings : ICameraSource
    {
        private readonly UnityEvent changed = new();
        public UnityEvent Changed => changed;
        public Texture2D PreviewTexture =>
            webcamCapture.Texture;

        private WebcamCapture2 webcamCapture;

        private bool isEnabled;

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                // Disabling always stops capture; enabling only starts it when it was off, so
                // repeated true does not restart a running capture.
                if (!value)
                    webcamCapture.StopCapture();
                else if (!isEnabled)
                    webcamCapture.StartCapture();

                isEnabled = value;
            }
        }

        private CameraExtrinsics extrinsics; // Need backing-field for event.
        public CameraExtrinsics Extrinsics3
        {
            get => extrinsics;
            set
            {
                extrinsics = value;
                // Every assignment is also written to PlayerPrefs, so the next session starts from
                // this calibration.
                SavedExtrinsics = value;
                Changed.Invoke();
            }
        }
        /// <summary>
        /// Caching the camera extrinsics between sim sessions to make it not necessary to keep going through the calibration phase over and over again.
        /// Set to null to reset.
        /// </summary>
        public CameraExtrinsics? SavedExtrinsics
        {
            // An unparsable stored string, including the empty one written on reset, reads back as
            // null.
            get => CameraExtrinsics.TryParse(PlayerPrefs.GetString($"CameraToRecord/{CameraId}/PreviousExtrinsics"), out var res) ? res : null;
            // A null value stores an empty string, which the getter then reads as no saved
            // calibration.
            private set => PlayerPrefs.SetString($"CameraToRecord/{CameraId}/PreviousExtrinsics", value?.ToString() ?? "");
        }

        private (int FrameWidth, int FrameHeight)? resolution;
        public (int FrameWidth, int FrameHeight)? Resolution2
        {
            get => resolution;
            set
            {
                // The field is stored even when no matching format is found, so the getter returns
                // what was asked for, not what the camera reports.
                resolution = value;
                if (value.HasValue)
                {
                    var v = value.Value;
                    var exists = false;
                    // The first format with the same width and height wins; its offset and default
                    // frame rate are used.
                    foreach (var (fw, fh, od, df) in Formats2)
                    {
                        if (v.FrameWidth == fw && v.FrameHeight == fh)
                        {
                            SetNewFormat((fw, fh, od, df));
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        // An unlisted size falls back to offset 0 and 30 fps.
                        SetNewFormat((v.FrameWidth, v.FrameHeight, 0, 30.0));
                        UI.Notification("Camera might not support this preset. Unexpected behaviour might occur.");
                    }
                }
                // Fires also for null, which changes no capture format.
                Changed.Invoke();
            }
        }

        /// <summary>
        /// Persists the last value of <see cref="IsActive"/>.
        /// </summary>
        public bool WasPreviouslyEnabled3
        {
            // A key never written reads as 0, so a camera seen for the first time counts as not
            // previously enabled.
            get => PlayerPrefs.GetInt($"CameraToRecord/{CameraId}/WasPreviouslyEnabled") != 0;
            private set => PlayerPrefs.SetInt($"CameraToRecord/{CameraId}/WasPreviouslyEnabled", value ? 1 : 0);
        }

        /// <summary>
        /// Gets the next camera data.
        /// </summary>
        public (byte[] Data, DateTimeOffset Timestamp) GetData() => webcamCapture.GetFrame();

        /// <param name="a">Frame width, frame height, offset and default frame rate to be used.</param>
        public void SetNewFormat((int FrameWidth, int FrameHeight, double Offset, double DefaultFrameRate) a)
        {
            webcamCapture.SetFormat(a);
            // Overwrites any frame rate set by hand, so set FrameRate after choosing a format.
            FrameRate = a.DefaultFrameRate;
        }

        private double frameRate;
        /// <summary>
        /// Updated automatically whenever setting new format parameters.
        /// </summary>
        public double FrameRate
        {
            get => frameRate;
            set => frameRate = value;
        }

        public void StopProcess() => webcamCapture.StopCapture();

        private IReadOnlyList<(int W, int H, double Offset, double DefaultFrameRate)> formats;
        /// <summary>
        /// Setting the available camera <i>resolution</i> x <i>default fps</i>.
        /// </summary>
        public IReadOnlyList<(int W, int H, double Offset, double DefaultFrameRate)> Formats2
        {
            get => formats;
            private set => formats = value;
        }

        private string cameraName;
        /// <summary>
        /// Human-readable name of the camera.
        /// </summary>
        public string CameraName
        {
            get => cameraName;
            set => cameraName = value;
        }

        private bool isActive;
        /// <summary>
        /// Whether this camera is used; the value is also persisted to <see cref="WasPreviouslyEnabled3"/>.
        /// </summary>
        public bool IsActive
        {
            get => isActive;
            set
            {
                isActive = value;
                // Written through immediately so the choice survives a restart.
                WasPreviouslyEnabled3 = value;
            }
        }

        private string cameraId;
        public string CameraId
        {
            get => cameraId;
            set => cameraId = value;
        }

        /// <summary>
        /// Prepares all necessary variables after all parameters have been set.
        /// </summary>
        public void ApplyConfig(CameraCapabilities a)
        {
            CameraName = a.HumanName;
            CameraId = a.MachineName;
            Formats2 = a.Formats;
            // Throws when the capabilities list no formats, since the first entry is read.
            FrameRate = Formats2[0].DefaultFrameRate;
            // Replaces the capture object each call; a running capture on the old one is not
            // stopped here.
            webcamCapture = new WebcamCapture2(CameraId, Formats2);
        }

        public void UpdateTexture() => webcamCapture.ApplyFrame();
    }
}
