/*
 * Describes a camera source: its names, supported formats, calibration, texture and raw frame
 * data, and the settings for resolution, frame rate, format and preview.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Brilemex
{
    public interface ICameraSource
    {
        UnityEvent CalibrationChanged { get; }
        string HumanName { get; }
        string MachineName { get; }
        IReadOnlyList<(int, int, double, double)> Formats { get; }

        public DistortionState Distortion => default;
        CameraExtrinsics Extrinsics { get; set; }
        CameraExtrinsics? PreviousExtrinsics { get; }
        /// <summary>
        /// Built from Resolution alone, so reading it while Resolution is null throws, because
        /// Nullable.Value is used.
        /// </summary>
        public Matrix3x4 Intrinsics =>
            Matrix3x4.FromFrameSize(Resolution.Value.Item1, Resolution.Value.Item2);
        Texture2D Texture { get; }
        double FPS { get; set; }
        bool InUse { get; set; }

        bool WasPreviouslyEnabled { get; }
        bool Previewing { get; set; }
        (int, int)? Resolution { get; set; }

        (byte[] frame, DateTimeOffset timestamp) GetData();

        void SetNewFormat((int width, int height, double fps, double _) Format);

        void StopProcess();

        void UpdateTexture();
    }
}
