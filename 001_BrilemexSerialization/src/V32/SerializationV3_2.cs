/*
 * Holds the 3.2 form of saved timeline data (annotations, tracks, clips with their filters and
 * animations, calibration presets, textures, a light and the Rational frame-rate type) and
 * converts each from its V31 counterpart. Each class has a static Upgrade that builds a new
 * instance from the matching V31 object. A parent's Upgrade calls its children's Upgrade, so
 * Track.Upgrade leads to Clip.Upgrade, which in turn upgrades the recording settings, filters,
 * bundle sample, reach and salient animations. Arrays, strings and byte buffers are assigned, not
 * copied, so the new and old objects share them. Almost every value carries over unchanged;
 * Clip.GroupIds is the one whose contents change.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V32
{
    /// <summary>
    /// Per-frame note with free-hand lines; each inner Vector2 array holds the points of one line.
    /// </summary>
    public sealed class Annotation
    {
        public int       Frame   { get; set; }
        [NotNull] public string   Message { get; set; }
        [NotNull] public Vector2[][] Lines { get; set; }

        /// <summary>
        /// Builds a new annotation whose Message and Lines are the same string and jagged-array
        /// instances as the old one, so editing a point afterwards affects both versions.
        /// </summary>
        [NotNull]
        public static Annotation Upgrade([NotNull] global::Brilemex.Serialization.V31.Annotation old)
            => new Annotation { Frame = old.Frame, Message = old.Message, Lines = old.Lines };
    }

    /// <summary>
    /// Named track holding an ordered clip list plus the UI and state flags that are copied
    /// verbatim on upgrade.
    /// </summary>
    public sealed class Track
    {
        [NotNull] public string       Name                  { get; set; }
        [NotNull] public List<Clip>   Clips                 { get; set; }
        public           bool         Sampling              { get; set; }
        public           bool         Locked                { get; set; }
        public           bool         Visible               { get; set; }
        public           bool         SamplingAudio         { get; set; }
        public           bool         ReachTracksExpanded   { get; set; }
        public           bool         SalientTracksExpanded { get; set; }

        /// <summary>
        /// Rebuilds the clip list through Clip.Upgrade in the original order, so clip positions are
        /// preserved; the remaining flags are plain copies.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] global::Brilemex.Serialization.V31.Track old)
            => new Track
            {
                Name                  = old.Name,
                Clips                 = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling              = old.Sampling,
                Locked                = old.Locked,
                Visible               = old.Visible,
                SamplingAudio         = old.SamplingAudio,
                ReachTracksExpanded   = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded
            };
    }

    /// <summary>
    /// A clip with cropping bounds, per-clip filter lists, optional animation bundle sample, group
    /// membership and reach/salient animation data.
    /// </summary>
    public sealed class Clip
    {
        public           int                        Id                          { get; set; }
        [NotNull] public string                     Name                        { get; set; }
        public           int                        CroppedStart                { get; set; }
        public           int                        CroppedEnd                  { get; set; }
        [NotNull] public RecordingSettings          RecordingSettings           { get; set; }
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter>           LipSyncFilters           { get; set; }
        [NotNull] public List<MedianFilter>            MedianFilters            { get; set; }
        [NotNull] public List<OneEuroFilter>           OneEuroFilters           { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        public           int                        TakeReferenceId            { get; set; }
        [CanBeNull] public AnimationBundle          AnimationBundleSample      { get; set; }
        public           int?                       BrilemexId               { get; set; }
        public           int                        Begin                      { get; set; }
        /// <summary>
        /// After upgrade, a non-empty list also contains this clip's own Id; see Upgrade.
        /// </summary>
        [NotNull] public List<int>                  GroupIds                   { get; set; }
        public           bool                       IsPose                     { get; set; }
        [NotNull] public float[]                    RestingFaceBlendShapes     { get; set; }
        [NotNull] public List<ReachAnimation>       ReachAnimations            { get; set; }
        [NotNull] public List<SalientAnimation>     SalientAnimations          { get; set; }
        public           Vector3                    RotationOffset             { get; set; }
        public           Vector3                    PositionOffset             { get; set; }

        /// <summary>
        /// Copies fields one by one and rebuilds every nested list through that element type's
        /// Upgrade. AnimationBundleSample stays null when the old one is null. GroupIds is the only
        /// changed value: if the old list is non-empty, a new list is made with old.Id appended,
        /// e.g. Id 7 with [3, 5] becomes [3, 5, 7], and the old list is left untouched; an empty
        /// list is passed through as the same instance. RestingFaceBlendShapes is the same array as
        /// before.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V31.Clip old)
            => new Clip
            {
                Id                          = old.Id,
                Name                        = old.Name,
                CroppedStart                = old.CroppedStart,
                CroppedEnd                  = old.CroppedEnd,
                RecordingSettings           = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters    = old.KeyframeReductionFilters
                                     .Select(KeyframeReductionFilter.Upgrade)
                                     .ToList(),
                LipSyncFilters              = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters               = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters              = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters    = old.RemoveFootSlidingFilters
                                     .Select(RemoveFootSlidingFilter.Upgrade)
                                     .ToList(),
                TakeReferenceId             = old.TakeReferenceId,
                AnimationBundleSample       = old.AnimationBundleSample == null
                                           ? null
                                           : AnimationBundle.Upgrade(old.AnimationBundleSample),
                BrilemexId                = old.BrilemexId,
                Begin                       = old.Begin,
                GroupIds                    = old.GroupIds.Count > 0
                                           ? old.GroupIds.Append(old.Id).ToList()
                                           : old.GroupIds,
                IsPose                      = old.IsPose,
                RestingFaceBlendShapes      = old.RestingFaceBlendShapes,
                ReachAnimations             = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
                SalientAnimations           = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
                RotationOffset              = old.RotationOffset,
                PositionOffset              = old.PositionOffset
            };
    }

    /// <summary>
    /// Pairs a reach target with the frame intervals during which it applies, each with its own
    /// transition range.
    /// </summary>
    public sealed class ReachAnimation
    {
        public ReachTarget                      Target    { get; set; }
        [NotNull] public List<IntervalWithTransition> Intervals { get; set; }

        /// <summary>
        /// Target is converted by an explicit cast, so its underlying numeric value carries over;
        /// renumbering either enum would change the meaning of saved data.
        /// </summary>
        [NotNull]
        public static ReachAnimation Upgrade([NotNull] global::Brilemex.Serialization.V31.ReachAnimation old)
            => new ReachAnimation
            {
                Target    = (ReachTarget)old.Target,
                Intervals = old.Intervals.Select(IntervalWithTransition.Upgrade).ToList()
            };
    }

    /// <summary>
    /// Value type, so copies are independent; Upgrade copies the four bounds as they are without
    /// checking that From is at most To.
    /// </summary>
    public struct IntervalWithTransition
    {
        public float From            { get; set; }
        public float To              { get; set; }
        public float TransitionFrom  { get; set; }
        public float TransitionTo    { get; set; }

        public static IntervalWithTransition Upgrade(global::Brilemex.Serialization.V31.IntervalWithTransition old)
            => new IntervalWithTransition
            {
                From           = old.From,
                To             = old.To,
                TransitionFrom = old.TransitionFrom,
                TransitionTo   = old.TransitionTo
            };
    }

    public sealed class SalientAnimation
    {
        public                 SalientAnimationType Type  { get; set; }
        [NotNull] public       List<SalientPose>    Poses { get; set; }

        /// <summary>
        /// Type is cast by underlying value, and every pose is rebuilt in order through
        /// SalientPose.Upgrade.
        /// </summary>
        public static SalientAnimation Upgrade([NotNull] global::Brilemex.Serialization.V31.SalientAnimation old)
            => new SalientAnimation { Type = (SalientAnimationType)old.Type, Poses = old.Poses.Select(SalientPose.Upgrade).ToList() };
    }

    public sealed class SalientPose
    {
        public KeyType Type { get; set; }
        public int     Frame { get; set; }

        /// <summary>
        /// Key type crosses versions by numeric cast; the frame is copied unchanged.
        /// </summary>
        public static SalientPose Upgrade([NotNull] global::Brilemex.Serialization.V31.SalientPose old)
            => new SalientPose { Type = (KeyType)old.Type, Frame = old.Frame };
    }

    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }

        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] global::Brilemex.Serialization.V31.KeyframeReductionFilter old)
            => new KeyframeReductionFilter { ReductionAmount = old.ReductionAmount };
    }

    /// <summary>
    /// Carries no settings; its presence in a clip's list is what matters.
    /// </summary>
    public sealed class LipSyncFilter
    {
        /// <summary>
        /// Ignores the old instance and returns a fresh empty filter.
        /// </summary>
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] global::Brilemex.Serialization.V31.LipSyncFilter old)
            => new LipSyncFilter();
    }

    /// <summary>
    /// WindowSize is unsigned, so a negative width cannot be stored.
    /// </summary>
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }

        [NotNull]
        public static MedianFilter Upgrade([NotNull] global::Brilemex.Serialization.V31.MedianFilter old)
            => new MedianFilter { WindowSize = old.WindowSize };
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart{ get; set; }
        public float    Frequency{get;set;}
        public float    MinimumCutoffFrequency{get;set;}
        public float    Beta{get;set;}
        public float    CutoffForDerivative{get;set;}

        /// <summary>
        /// BodyPart is cast by numeric value; the four smoothing parameters are copied without
        /// range checks.
        /// </summary>
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] global::Brilemex.Serialization.V31.OneEuroFilter old)
            => new OneEuroFilter
            {
                BodyPart               = (BodyPart)old.BodyPart,
                Frequency              = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta                   = old.Beta,
                CutoffForDerivative    = old.CutoffForDerivative
            };
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset    { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] global::Brilemex.Serialization.V31.RemoveFootSlidingFilter old)
            => new RemoveFootSlidingFilter { Threshold = old.Threshold, Offset = old.Offset };
    }

    public sealed class IntrinsicsCalibrationPreset
    {
        [NotNull] public IntrinsicMatrix       IntrinsicMatrix       { get; set; }
        [NotNull] public DistortionCoefficients DistortionCoefficients { get; set; }
        public           int                   Width                 { get; set; }
        public           int                   Height                { get; set; }
        [NotNull] public string                PresetName            { get; set; }
        public           bool                  IsBuiltInPreset       { get; set; }

        /// <summary>
        /// Nested matrix and distortion values go through their own Upgrade; size, name and
        /// built-in flag are copied.
        /// </summary>
        [NotNull]
        public static IntrinsicsCalibrationPreset Upgrade([NotNull] global::Brilemex.Serialization.V31.IntrinsicsCalibrationPreset old)
            => new IntrinsicsCalibrationPreset
            {
                IntrinsicMatrix        = IntrinsicMatrix.Upgrade(old.IntrinsicMatrix),
                DistortionCoefficients = DistortionCoefficients.Upgrade(old.DistortionCoefficients),
                Width                  = old.Width,
                Height                 = old.Height,
                PresetName             = old.PresetName,
                IsBuiltInPreset        = old.IsBuiltInPreset
            };
    }
    
    public sealed class SerializableTexture2D
    {
        public int    Width  { get; set; }
        public int    Height { get; set; }
        /// <summary>
        /// Raw buffer shared with the old object after Upgrade, not duplicated.
        /// </summary>
        [NotNull] public byte[] Bytes { get; set; }

        [NotNull]
        public static SerializableTexture2D Upgrade([NotNull] global::Brilemex.Serialization.V31.SerializableTexture2D old)
            => new SerializableTexture2D { Width = old.Width, Height = old.Height, Bytes = old.Bytes };
    }

    public sealed class MeshFromTexture
    {
        [NotNull]            public SerializableTexture2D Texture2D      { get; set; }
        [CanBeNull]          public SerializableTexture2D Texture2DDepth { get; set; }
        public               Vector3                      Position       { get; set; }
        public               Quaternion                   Rotation       { get; set; }
        public               Vector3                      Scale          { get; set; }
        public               float                        DepthFactor    { get; set; }

        /// <summary>
        /// The colour texture is always upgraded; the depth texture stays null when absent,
        /// otherwise it gets its own upgraded wrapper.
        /// </summary>
        [NotNull]
        public static MeshFromTexture Upgrade([NotNull] global::Brilemex.Serialization.V31.MeshFromTexture old)
            => new MeshFromTexture
            {
                Texture2D      = SerializableTexture2D.Upgrade(old.Texture2D),
                Texture2DDepth = old.Texture2DDepth == null
                              ? null
                              : SerializableTexture2D.Upgrade(old.Texture2DDepth),
                Position       = old.Position,
                Rotation       = old.Rotation,
                Scale          = old.Scale,
                DepthFactor    = old.DepthFactor
            };
    }

    public sealed class SerializableDirectionalLight
    {
        public bool Active { get; set; }
        public Vector3    Position { get; set; }
        public Quaternion Rotation { get; set; }
        public Vector3    Scale    { get; set; }

        [NotNull]
        public static SerializableDirectionalLight Upgrade([NotNull] global::Brilemex.Serialization.V31.SerializableDirectionalLight old)
            => new SerializableDirectionalLight
            {
                Active   = old.Active,
                Position = old.Position,
                Rotation = old.Rotation,
                Scale    = old.Scale
            };
    }

    /// <summary>
    /// Frame rate as a fraction of two ints; frame/time conversions divide or multiply by its
    /// double value.
    /// </summary>
    public struct Rational
    {
        public int Numerator { get; set; }
        public int Denominator { get; set; }

        /// <summary>
        /// Divides as double, so a zero Denominator gives infinity or NaN instead of throwing.
        /// </summary>
        public double ToDouble() => (double)Numerator / Denominator;

        /// <summary>
        /// Null frame gives null; otherwise same as the int overload.
        /// </summary>
        public float? ToSeconds(int? frame)
            => frame is int f ? (float?)ToSeconds(f) : null;

        /// <summary>
        /// Frame count divided by the rate: at 30/1, frame 45 gives 1.5 seconds.
        /// </summary>
        public float ToSeconds(int frame)
            => (float)(frame / ToDouble());

        public int? FloorToFrames(double? time)
            => time is double t ? (int?)FloorToFrames(t) : null;

        /// <summary>
        /// Seconds times rate, rounded down: at 30/1, 1.55 s gives 46.5 and so frame 46.
        /// </summary>
        public int FloorToFrames(double time)
            => (int)System.Math.Floor(time * ToDouble());

        public int? RoundToFrames(double? time)
            => time is double t ? (int?)RoundToFrames(t) : null;

        /// <summary>
        /// Math.Round rounds halves to even, so 46.5 becomes 46 and 47.5 becomes 48.
        /// </summary>
        public int RoundToFrames(double time)
            => (int)System.Math.Round(time * ToDouble());

        public int? CeilToFrames(double? time)
            => time is double t ? (int?)CeilToFrames(t) : null;

        /// <summary>
        /// Rounded up: at 30/1, 1.55 s gives frame 47.
        /// </summary>
        public int CeilToFrames(double time)
            => (int)System.Math.Ceiling(time * ToDouble());

        public int? FloorToFrames(float? time)
            => time is float t ? (int?)FloorToFrames(t) : null;

        /// <summary>
        /// The float is widened to double before multiplying, so these overloads match the double
        /// ones for the same value.
        /// </summary>
        public int FloorToFrames(float time)
            => (int)System.Math.Floor(time * ToDouble());

        public int? RoundToFrames(float? time)
            => time is float t ? (int?)RoundToFrames(t) : null;

        public int RoundToFrames(float time)
            => (int)System.Math.Round(time * ToDouble());

        public int? CeilToFrames(float? time)
            => time is float t ? (int?)CeilToFrames(t) : null;

        public int CeilToFrames(float time)
            => (int)System.Math.Ceiling(time * ToDouble());

        /// <summary>
        /// Builds a fraction from a double by repeatedly taking the reciprocal of the fractional
        /// part and multiplying the denominators together.
        /// </summary>
        public static Rational From(double value)
        {
            if (double.IsPositiveInfinity(value)) return new Rational { Numerator = 1, Denominator = 0 };
            if (double.IsNegativeInfinity(value)) return new Rational { Numerator = -1, Denominator = 0 };
            if (double.IsNaN(value)) return new Rational { Numerator = 0, Denominator = 0 };

            var original = value;
            // The sign is stripped for the loop but kept in original, so -0.75 ends up as -3/4.
            if (value < 0) value *= -1;

            var divisor = 1d;

            // Starts from the fractional part; an integer input skips the loop and returns n/1.
            var remainder = value - System.Math.Truncate(value);
            var i = 0;
            // Trace for 0.75: value becomes 1.333 with divisor 1.333 and remainder 0.333; then
            // value becomes 3, divisor 4 and remainder 0, which stops the loop. The loop runs at
            // most 100 times.
            for (; !IsInteger(remainder) && i < 100; ++i, remainder = value % 1)
            {
                value   = 1 / remainder;
                divisor *= value;
            }

            // Scaling the signed input by the accumulated divisor gives the numerator: 0.75 × 4 =
            // 3.
            original *= divisor;

            // Convert.ToInt32 rounds to the nearest integer, absorbing drift such as a divisor of
            // 3.9999999, and throws OverflowException when a value falls outside int range.
            return new Rational
            {
                Numerator   = System.Convert.ToInt32(original),
                Denominator = System.Convert.ToInt32(divisor)
            };
        }

        /// <summary>
        /// Treats x as whole when its fractional part is within 1e-6 of 0 or of 1.
        /// </summary>
        private static bool IsInteger(double x)
        {
            var remainder = System.Math.Abs(x % 1);
            // Abs handles negative remainders from %; e.g. 2.9999995 leaves 0.9999995, which is
            // above 1 - 1e-6 and so counts as whole.
            return remainder < 1e-6 || remainder > 1 - 1e-6;
        }

        /// <summary>
        /// Copies both parts as they are, so a zero denominator stays zero.
        /// </summary>
        public static Rational Upgrade(global::Brilemex.Serialization.V31.Rational old)
            => new Rational { Numerator = old.Numerator, Denominator = old.Denominator };
    }
}
