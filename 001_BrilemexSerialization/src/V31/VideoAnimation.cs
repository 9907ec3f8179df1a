/*
 * Describes one video source: file path, size, timing, playback settings, camera calibration and
 * optional pose capture, and upgrades it from V30. Upgrade copies plain values and rebuilds the
 * frame rate and extrinsics through their Upgrade methods. The intrinsics preset and mocap go
 * through their Upgrade methods only when they are set.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class VideoAnimation
    {
        /// <summary>
        /// Kept unchanged, so the ids in AnimationBundle.VideoAnimationIds still resolve.
        /// </summary>
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public int Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public Rational FrameRate { get; set; }
        public int SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// A null value in V30 stays null, because Upgrade checks it before calling
        /// IntrinsicsCalibrationPreset.Upgrade.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        /// <summary>
        /// Upgrade does not null-check this member, so a null V30 matrix is passed to
        /// ExtrinsicsMatrix.Upgrade as is.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        /// <summary>
        /// Like the intrinsics preset, Upgrade checks this for null and converts it only when it is
        /// present.
        /// </summary>
        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }
        
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V30.VideoAnimation old)
        {
            return new VideoAnimation
            {
                Id = old.Id,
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
                Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }
}
