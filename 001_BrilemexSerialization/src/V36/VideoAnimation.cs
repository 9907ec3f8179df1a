/*
 * Describes a video reference with its size, frame rate, sync offset, calibration data and
 * optional motion capture. It upgrades from V35 by passing each nested value through its own
 * upgrade.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V36
{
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
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        public VideoCalibrationStatus CalibrationStatus { get; set; }
        [CanBeNull] public BodyPoses Mocap { get; set; }

        public VideoTransformation Transformation { get; set; }
        
        /// <summary>
        /// IntrinsicsCalibrationPreset and Mocap are null-checked and stay null when absent;
        /// ExtrinsicsMatrix is not checked, so it must be present. The old frame rate is upgraded
        /// twice, once for FrameRate and once as input to BodyPoses.Upgrade, and both calls give
        /// the same value. The two enums are cast by integer value. Each initializer value reads
        /// only from old, so their order does not matter.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V35.VideoAnimation old)
        {
            return new VideoAnimation
            {
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = Rational.Upgrade(old.FrameRate),
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : BodyPoses.Upgrade(old.Mocap, Rational.Upgrade(old.FrameRate)),
                Transformation = (VideoTransformation) old.Transformation,
                CalibrationStatus = (VideoCalibrationStatus) old.CalibrationStatus,
            };
        }
    }
}
