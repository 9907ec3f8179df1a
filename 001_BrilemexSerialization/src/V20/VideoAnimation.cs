/*
 * Version-20 video source record with file path, timing, frame size, playback flags, orientation
 * and camera data. Upgrade copies the plain values from the V19 record and converts the extrinsics
 * matrix, the optional intrinsics preset and the optional estimated pose through their own V20
 * Upgrade methods.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
    public sealed class VideoAnimation {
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
        /// Optional. Upgrade converts the preset only when one is present and otherwise leaves it
        /// null.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        /// <summary>
        /// Optional estimated pose data. A missing value stays null, and one that is present is
        /// upgraded landmark by landmark.
        /// </summary>
        [CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
        /// <summary>
        /// Copied as a plain integer, with no check on its range.
        /// </summary>
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V19.VideoAnimation old) {
            // The null checks must come before the Upgrade calls, because those methods take
            // NotNull arguments.
            return new VideoAnimation {
                Id = old.Id,
                Path = old.Path,
                Duration = old.Duration,
                Width = old.Width,
                Height = old.Height,
                FrameRate = old.FrameRate,
                SyncOffset = old.SyncOffset,
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
                ? null
                : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY
            };
        }
    }
}
