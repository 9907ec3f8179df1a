/*
 * Holds a video clip with its camera setup and optional mocap data, plus curve containers used by
 * the human, facial and mocap records, each with a V27 upgrade. VideoAnimation.Upgrade first turns
 * the V27 frame-rate value into a Rational. It then uses that clip's own rate, not the project's
 * 30/1, to express Duration and SyncOffset in frames. EstimatedMotion and LandmarkAnimation pass
 * their arrays and curves over by reference, while PoseAnimation rebuilds its two wrappers.
 */
#nullable enable
using UnityEngine;
using JetBrains.Annotations;
using SerializedEstimatedMotion = Brilemex.Serialization.V27.EstimatedMotion;
using SerializedLandmarkAnimation = Brilemex.Serialization.V27.LandmarkAnimation;
using SerializedPoseAnimation = Brilemex.Serialization.V27.PoseAnimation;
using SerializedVideoAnimation = Brilemex.Serialization.V27.VideoAnimation;

namespace Brilemex.Serialization.V28
{
    public sealed class VideoAnimation
    {
        public int Id { get; set; }

        [NotNull]
        public string Path { get; set; }

        /// <summary>
        /// A frame count at FrameRate, floored from the V27 value so a partial last frame is
        /// dropped.
        /// </summary>
        public int Duration { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public Rational FrameRate { get; set; }

        /// <summary>
        /// Rounded to the nearest frame at this clip's rate, so the offset can move by up to half a
        /// frame.
        /// </summary>
        public int SyncOffset { get; set; }

        public bool Muted { get; set; }

        public int ResolutionIndex { get; set; }

        [CanBeNull]
        public IntrinsicsCalibrationPreset? IntrinsicsCalibrationPreset { get; set; }

        [NotNull]
        public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }

        /// <summary>
        /// Both optional members stay null when the V27 clip had none and are upgraded only when
        /// present.
        /// </summary>
        [CanBeNull]
        public MocapPoseAnimation? Mocap { get; set; }

        public int Rotation { get; set; }

        public bool FlippedX { get; set; }

        public bool FlippedY { get; set; }

        [NotNull]
        public static VideoAnimation Upgrade([NotNull] SerializedVideoAnimation old)
        {
            // Computed once so that Duration, SyncOffset and the stored FrameRate all use the same
            // converted rate.
            var frameRate = Rational.From(old.FrameRate);
            return new VideoAnimation
            {
                Id = old.Id,
                Path = old.Path,
                Duration = frameRate.FloorToFrames(old.Duration),
                Width = old.Width,
                Height = old.Height,
                FrameRate = frameRate,
                SyncOffset = frameRate.RoundToFrames(old.SyncOffset),
                Muted = old.Muted,
                ResolutionIndex = old.ResolutionIndex,
                IntrinsicsCalibrationPreset = old.IntrinsicsCalibrationPreset == null
                    ? null
                    : IntrinsicsCalibrationPreset.Upgrade(old.IntrinsicsCalibrationPreset),
                ExtrinsicsMatrix = ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
                Mocap = old.Mocap == null ? null : MocapPoseAnimation.Upgrade(old.Mocap),
                Rotation = old.Rotation,
                FlippedX = old.FlippedX,
                FlippedY = old.FlippedY,
            };
        }
    }

    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }

        /// <summary>
        /// Upgrade shares these flag arrays and Values with the V27 record, so their lengths and
        /// layout are unchanged.
        /// </summary>
        [NotNull] public byte[] HasBody { get; set; }

        [NotNull] public byte[] HasLeftHand { get; set; }

        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] SerializedEstimatedMotion old) =>
            new EstimatedMotion
                {
                    Values = old.Values,
                    HasBody = old.HasBody,
                    HasLeftHand = old.HasLeftHand,
                    HasRightHand = old.HasRightHand,
                };
    }

    /// <summary>
    /// Position and rotation curves for one transform; Upgrade rebuilds both through
    /// PositionAnimation.Upgrade and RotationAnimation.Upgrade.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }

        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] SerializedPoseAnimation old) =>
            new PoseAnimation
                {
                    Position = PositionAnimation.Upgrade(old.Position),
                    Rotation = RotationAnimation.Upgrade(old.Rotation),
                };
    }

    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }

        [NotNull] public AnimationCurve Y { get; set; }

        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull] public AnimationCurve Visibility { get; set; }

        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] SerializedLandmarkAnimation old) =>
            new LandmarkAnimation
                {
                    X = old.X,
                    Y = old.Y,
                    Z = old.Z,
                    Visibility = old.Visibility,
                };
    }
}
