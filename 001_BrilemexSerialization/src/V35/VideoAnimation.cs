using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
    /// <summary>
    /// Video Animation.
    /// </summary>
    public sealed class VideoAnimation
    {
        /// <summary>
        /// ID of the Video animation.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Video file path.
        /// </summary>
        [NotNull] public string Path { get; set; }

        /// <summary>
        /// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
        /// for integer properties.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Video width in pixels.
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Video height in pixels.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Video frame rate.
        /// </summary>
        public Rational FrameRate { get; set; }

        /// <summary>
        /// Video sync offset in frames.
        /// </summary>
        public int SyncOffset { get; set; }

        /// <summary>
        /// Flag indicating whether the video is muted.
        /// </summary>
        public bool Muted { get; set; }

        /// <summary>
        /// Video resolution index.
        /// </summary>
        public int ResolutionIndex { get; set; }

        /// <summary>
        /// Intrinsics calibration preset.
        /// </summary>
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }

        /// <summary>
        /// Extrinsics calibration matrix.
        /// </summary>
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        /// <summary>
        /// Video calibration status.
        /// </summary>
        public VideoCalibrationStatus CalibrationStatus { get; set; }

        /// <summary>
        /// Mocap animation.
        /// </summary>
        [CanBeNull] public MocapPoseAnimation Mocap { get; set; }

        /// <summary>
        /// Video transformation.
        /// </summary>
        public VideoTransformation Transformation { get; set; }

        /// <summary>
        /// Builds a V35 video animation from V34. The optional intrinsics and mocap stay null when
        /// they are missing, and are upgraded only when present.
        /// </summary>
        [NotNull]
        public new static VideoAnimation Upgrade([NotNull] V34.VideoAnimation old)
        {
            // Transformation and CalibrationStatus are cast by their numeric values, so their enum
            // members must line up across versions. FrameRate and ExtrinsicsMatrix always go
            // through their own upgrades.
            return new VideoAnimation()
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
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
                    ? null
                    : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null
                    ? null
                    : MocapPoseAnimation.Upgrade(old.Mocap),
                Transformation = (VideoTransformation)old.Transformation,
                CalibrationStatus = (VideoCalibrationStatus)old.CalibrationStatus,
            };
        }
    }
}
