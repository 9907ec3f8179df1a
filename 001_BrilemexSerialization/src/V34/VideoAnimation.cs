using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Video animation
    /// </summary>
    /// <seealso cref="MocapAnimationPlayback"/>
    /// <seealso cref="V33.VideoAnimation"/>
    public sealed class VideoAnimation {
        /// <summary>
        /// Super-global* id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The path to the video on disk
        /// </summary>
        [NotNull]
        public string Path { get; set; }
        /// <summary>
        /// The duration (in milliseconds) of the video
        /// </summary>
        public int Duration { get; set; }
        /// <summary>
        /// The horizontal resolution (in pixels) of the video
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// The vertical resolution (in pixels) of the video
        /// </summary>
        public int Height { get; set; }
        /// <summary>
        /// The frame rate of the video
        /// </summary>
        public Rational FrameRate { get; set; }
        /// <summary>
        /// Offset video in order to sync it with the takes
        /// </summary>
        public int SyncOffset { get; set; }
        /// <summary>
        /// Mute the audio from the video
        /// </summary>
        public bool Muted { get; set; }
        /// <summary>
        /// Index of the resolution selected by the user for the video
        /// </summary>
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// How to calibrate the intrinsic matrix, distortion coefficients, and resolution of the camera or video
        /// </summary>
        /// <seealso cref="IntrinsicsCalibrationPreset"/>
        [CanBeNull]
        public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Rigid extrinsic matrix of the camera or video
        /// </summary>
        /// <remarks>
        /// May also define the transformation from video space to facial mocap space
        /// </remarks>
        /// <seealso cref="ExtrinsicsMatrix"/>
        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        /// <summary>
        /// Has the video been calibrated?
        /// </summary>
        /// <seealso cref="IntrinsicsCalibrationPreset"/>
        /// <seealso cref="ExtrinsicsMatrix"/>
        public VideoCalibrationStatus CalibrationStatus { get; set; }
        /// <summary>
        /// Animated facial mocap track
        /// </summary>
        /// <seealso cref="MocapPoseAnimation"/>
        /// <seealso cref="MocapAnimationPlayback"/>
        [CanBeNull]
        public MocapPoseAnimation Mocap { get; set; }
        /// <summary>
        /// Represents how the video is manipulated in 3D space for generating fake footage
        /// </summary>
        public VideoTransformation Transformation { get; set; }

        /// <summary>
        /// Upgrades a video animation from V33 to V34
        /// </summary>
        /// <param name="old">V33 video animation</param>
        /// <returns>V34 video animation</returns>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V33.VideoAnimation old) {
            // Each field copies straight from V33 except FrameRate, calibration and mocap, which
            // go through their own V34 upgraders. The two enum casts carry the numeric value
            // unchanged, so the V34 enums must keep the V33 member values in the same order. The
            // optional preset and mocap stay null when absent, while ExtrinsicsMatrix is always
            // upgraded because it is required. Duration and SyncOffset keep their units as stored.
            return new VideoAnimation {
                Id = old.Id,
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = Rational.Upgrade(old.FrameRate),
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset =
                    old.IntrinsicsCalibrationPreset == null
                        ? null
                        : V34.IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = V34.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
                Transformation = (VideoTransformation) old.Transformation,
                CalibrationStatus = (VideoCalibrationStatus) old.CalibrationStatus
            };
        }
    }
}
