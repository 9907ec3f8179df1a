/*
 * Describes a reference video: its path, size, duration, frame rate, sync offset, playback and
 * calibration settings, and optional body mocap. The upgrade copies the scalar fields and converts
 * the frame rate and extrinsics through their own Upgrade methods. It reuses BodyPoses.Upgrade for
 * the mocap data and casts the two enums by numeric value.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using JetBrains.Annotations;
    using UnityEngine;

    public sealed class VideoAnimation
    {
        [NotNull] public string Path { get; set; }
        public int Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Rational FrameRate { get; set; }
        public int SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// Optional; the upgrade converts it only when the V36 video has one and otherwise leaves
        /// it null.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Required; the upgrade passes it to ExtrinsicsMatrix.Upgrade with no null guard.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        public VideoCalibrationStatus CalibrationStatus { get; set; }
        [CanBeNull] public BodyPoses Mocap { get; set; }
        public VideoTransformation Transformation { get; set; }

        /// <summary>
        /// CalibrationStatus is set after Transformation in the initializer; the two fields are
        /// independent, so the order has no effect.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V36.VideoAnimation old) =>
            new VideoAnimation()
            {
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = Rational.Upgrade(old.FrameRate),
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset is null ? null
                    : V37.IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = V37.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap is null ? null : BodyPoses.Upgrade(old.Mocap),
                Transformation = (VideoTransformation)old.Transformation,
                CalibrationStatus = (VideoCalibrationStatus)old.CalibrationStatus,
            };
    }
}
