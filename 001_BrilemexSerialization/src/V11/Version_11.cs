/*
 * Defines the version-11 project types and how each is built from its version-10 counterpart. Each
 * static Upgrade creates a new object, copies scalar fields and hands every nested object or list
 * to that nested type's own Upgrade. A call on Timeline therefore walks down through Track, Clip
 * and each filter list, and VideoAnimation reaches calibration, extrinsics and pose data the same
 * way. Members marked CanBeNull are checked first and kept null. Members marked NotNull are
 * upgraded without a check. Curves and sample arrays are assigned directly, with no conversion.
 */
using System.Linq;
using Brilemex.Serialization.V10;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V11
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
        [CanBeNull] public IntrinsicsCalibrationPreset IntrinsicsCalibrationPreset { get; set; }
        [NotNull] public ExtrinsicsMatrix ExtrinsicsMatrix { get; set; }
        [CanBeNull] public EstimatedPoseAnimation Mocap { get; set; }
        public int Rotation { get; set; }
        public bool FlippedX { get; set; }
        public bool FlippedY { get; set; }

        /// <summary>
        /// Only IntrinsicsCalibrationPreset and Mocap are treated as optional here, and a null in
        /// either stays null instead of being upgraded. ExtrinsicsMatrix is passed to its upgrade
        /// without a null check.
        /// </summary>
        [NotNull]
        public static VideoAnimation Upgrade([NotNull] V10.VideoAnimation old) => new VideoAnimation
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
            ExtrinsicsMatrix = V11.ExtrinsicsMatrix.Upgrade(old.ExtrinsicsMatrix),
            Mocap = old.Mocap == null ? null : EstimatedPoseAnimation.Upgrade(old.Mocap),
            Rotation = old.Rotation,
            FlippedX = old.FlippedX,
            FlippedY = old.FlippedY
        };
    }

    /// <summary>
    /// Flat double values alongside three byte arrays for body, left-hand and right-hand presence.
    /// </summary>
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        /// <summary>
        /// Assigns all four arrays directly, so their lengths and contents carry over with no
        /// per-element conversion in this method.
        /// </summary>
        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V10.EstimatedMotion old) => new EstimatedMotion
        {
            Values = old.Values,
            HasBody = old.HasBody,
            HasLeftHand = old.HasLeftHand,
            HasRightHand = old.HasRightHand
        };
    }

    /// <summary>
    /// Pairs a position animation with a rotation animation, each upgraded through its own type.
    /// </summary>
    public sealed class PoseAnimation
    {
        [NotNull] public PositionAnimation Position { get; set; }
        [NotNull] public RotationAnimation Rotation { get; set; }

        [NotNull]
        public static PoseAnimation Upgrade([NotNull] V10.PoseAnimation old) => new PoseAnimation
        {
            Position = PositionAnimation.Upgrade(old.Position),
            Rotation = RotationAnimation.Upgrade(old.Rotation)
        };
    }

    /// <summary>
    /// Three coordinate curves plus a visibility curve.
    /// </summary>
    public sealed class LandmarkAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve Visibility { get; set; }

        /// <summary>
        /// The curves need no conversion and are assigned as they are, each to the same axis or
        /// visibility slot.
        /// </summary>
        [NotNull]
        public static LandmarkAnimation Upgrade([NotNull] V10.LandmarkAnimation old) => new LandmarkAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            Visibility = old.Visibility
        };
    }

    /// <summary>
    /// One curve per axis. Upgrade copies each curve to the matching axis.
    /// </summary>
    public sealed class PositionAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }

        [NotNull]
        public static PositionAnimation Upgrade([NotNull] V10.PositionAnimation old) => new PositionAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z
        };
    }

    /// <summary>
    /// Holds a rotation as four separate component curves. Upgrade copies X, Y, Z and W to the same
    /// components, so they are never reordered.
    /// </summary>
    public sealed class RotationAnimation
    {
        [NotNull] public AnimationCurve X { get; set; }
        [NotNull] public AnimationCurve Y { get; set; }
        [NotNull] public AnimationCurve Z { get; set; }
        [NotNull] public AnimationCurve W { get; set; }

        [NotNull]
        public static RotationAnimation Upgrade([NotNull] V10.RotationAnimation old) => new RotationAnimation
        {
            X = old.X,
            Y = old.Y,
            Z = old.Z,
            W = old.W
        };
    }

    public sealed class Timeline
    {
        [NotNull] public System.Collections.Generic.List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        /// <summary>
        /// In and Out are nullable and copied as they are, so an unset marker stays unset after the
        /// upgrade.
        /// </summary>
        public float? In { get; set; }
        public float? Out { get; set; }

        /// <summary>
        /// Tracks go through Track.Upgrade in list order, so track order and count are kept.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] V10.Timeline old) => new Timeline
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out
        };
    }

    public sealed class Track
    {
        [NotNull] public string Name { get; set; }
        [NotNull] public System.Collections.Generic.List<Clip> Clips { get; set; }
        public bool Sampling { get; set; }
        public bool Locked { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// Clips are upgraded in list order. The name and the Sampling, Locked and Visible flags
        /// are copied unchanged.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] V10.Track old) => new Track
        {
            Name = old.Name,
            Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            Sampling = old.Sampling,
            Locked = old.Locked,
            Visible = old.Visible
        };
    }

    public sealed class Clip
    {
        [NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public System.Collections.Generic.List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public System.Collections.Generic.List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public System.Collections.Generic.List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public System.Collections.Generic.List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public System.Collections.Generic.List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public int TakeReferenceId { get; set; }
        /// <summary>
        /// Optional sample data. Upgrade converts it only when present and otherwise leaves it
        /// null.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        public int? BrilemexId { get; set; }
        public float Begin { get; set; }

        /// <summary>
        /// Converts one clip from the previous format; every filter list goes through its own
        /// upgrade, so a clip's filters keep their kinds and their order. The old AnimatableId is
        /// carried over as BrilemexId, and a null stays null.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] V10.Clip old) => new Clip
        {
            Name = old.Name,
            CroppedStart = old.CroppedStart,
            CroppedEnd = old.CroppedEnd,
            RecordingSettings = V11.RecordingSettings.Upgrade(old.RecordingSettings),
            KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
            LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
            MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
            OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
            RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
            TakeReferenceId = old.TakeReferenceId,
            AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
            BrilemexId = old.AnimatableId,
            Begin = old.Begin
        };
    }

    /// <summary>
    /// Holds one reduction amount. Upgrade copies it with no range check.
    /// </summary>
    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V10.KeyframeReductionFilter old) => new KeyframeReductionFilter
        {
            ReductionAmount = old.ReductionAmount
        };
    }

    /// <summary>
    /// Has no settings. Upgrade ignores its argument and returns an empty instance, which still
    /// yields one entry per old filter so LipSyncFilters keeps its count.
    /// </summary>
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V10.LipSyncFilter old) => new LipSyncFilter
        {
        };
    }

    public sealed class MedianFilter
    {
        /// <summary>
        /// Unsigned, so a negative window size cannot be stored. Upgrade copies the value
        /// unchanged.
        /// </summary>
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] V10.MedianFilter old) => new MedianFilter
        {
            WindowSize = old.WindowSize
        };
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }

        /// <summary>
        /// The explicit cast converts BodyPart by numeric value, not by name. For example, an old
        /// value numbered 2 becomes whichever new member is numbered 2. A number with no matching
        /// member still casts without error.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V10.OneEuroFilter old) => new OneEuroFilter
        {
            BodyPart = (BodyPart)old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative
        };
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        /// <summary>
        /// Copies Threshold and Offset unchanged, with no range check.
        /// </summary>
        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V10.RemoveFootSlidingFilter old) => new RemoveFootSlidingFilter
        {
            Threshold = old.Threshold,
            Offset = old.Offset
        };
    }

    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicsMatrix IntrinsicsMatrix { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        [NotNull] public string PresetName { get; set; }
        public bool IsBuildInPreset { get; set; }

        /// <summary>
        /// The matrix and distortion coefficients go through their version-11 upgrades. Width,
        /// height, preset name and the built-in flag are copied unchanged.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] V10.IntrinsicsCalibrationPreset old) => new IntrinsicsCalibrationPreset
        {
            IntrinsicsMatrix = V11.IntrinsicsMatrix.Upgrade(old.IntrinsicsMatrix),
            DistortionCoefficients = V11.DistortionCoefficients.Upgrade(old.DistortionCoefficients),
            Width = old.Width,
            Height = old.Height,
            PresetName = old.PresetName,
            IsBuildInPreset = old.IsBuildInPreset
        };
    }
}
