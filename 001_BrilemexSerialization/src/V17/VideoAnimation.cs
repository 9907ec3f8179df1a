/*
 * Upgrades one video entry from V16 to V17. Most fields, from the path and size to the frame rate,
 * sync offset, rotation and flip flags, are copied as is. The three nested objects are converted
 * through their own V17 Upgrade methods.
 */
using JetBrains.Annotations;
using Vector3 = UnityEngine.Vector3;

namespace Brilemex.Serialization.V17
{
    public sealed class VideoAnimation
    {
        public int Id { get; set; }
        [NotNull] public string Path { get; set; }
        public float Duration { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float FrameRate { get; set; }
        public float SyncOffset { get; set; }
        public bool Muted { get; set; }
        public int ResolutionIndex { get; set; }
        /// <summary>
        /// Optional. Upgrade calls IntrinsicsCalibrationPreset.Upgrade only when the V16 value is
        /// non-null and keeps null otherwise.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        /// <summary>
        /// Optional like the preset above; a video with no estimated pose animation keeps null
        /// after the upgrade.
        /// </summary>
        [CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        /// <summary>
        /// ExtrinsicsMatrix has no null check, so every V16 video must carry one.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade(
            [NotNull] V16.VideoAnimation old
        ) => new VideoAnimation
        {
            Id = old.Id,
            Path = old.Path,
            Duration = old.Duration,
            Width = old.Width,
            Height = old.Height,
            FrameRate = old.FrameRate,
            SyncOffset = old.SyncOffset,
            Muted = old.Muted,
            ResolutionIndex = old.ResolutionIndex,
            IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null ? null : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
            ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
            Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
            Rotation = old.Rotation,
            FlippedX = old.FlippedX,
            FlippedY = old.FlippedY,
        };
    }
}
