/*
 * Defines the V8 timeline, made of tracks of clips in which each clip carries recording settings,
 * a sample animation bundle and lists of filters, and upgrades the whole tree from V7.
 * Timeline.Upgrade calls Track.Upgrade for each track, which calls Clip.Upgrade for each clip,
 * which calls each filter's Upgrade for every list entry, so one call converts everything below
 * it. Every list is rebuilt with Select and ToList, which keeps order and count, and scalar fields
 * are copied unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Brilemex.Serialization.V7;

namespace Brilemex.Serialization.V8
{
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }

        /// <summary>
        /// CurrentTime, In and Out are copied as they are; a null In or Out stays null and is not
        /// filled in from the tracks.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] global::Brilemex.Serialization.V7.Timeline old) => new()
        {
            Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
            CurrentTime = old.CurrentTime,
            In = old.In,
            Out = old.Out,
        };

    }


    public sealed class Track
    {

        [NotNull] public string            Name     { get; set; }
        [NotNull] public List<Clip>        Clips    { get; set; }
        public           bool              Sampling { get; set; }
        public           bool              Locked   { get; set; }
        public           bool              Visible  { get; set; }

        /// <summary>
        /// Name and the three flags copy straight across. Clips is the only member rebuilt, with
        /// one Clip.Upgrade call per clip in the original order.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] global::Brilemex.Serialization.V7.Track old) => new()
        {
            Name = old.Name,
            Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            Sampling = old.Sampling,
            Locked = old.Locked,
            Visible = old.Visible,
        };
    }


    public sealed class Clip
    {

        [NotNull] public string                             Name             { get; set; }
        public           float                              CroppedStart     { get; set; }
        public           float                              CroppedEnd       { get; set; }
        [NotNull]        public RecordingSettings           RecordingSettings           { get; set; }
        [NotNull] public List<KeyframeReductionFilter>      KeyframeReductionFilters    { get; set; }
        [NotNull] public List<LipSyncFilter>                LipSyncFilters              { get; set; }
        [NotNull] public List<MedianFilter>                 MedianFilters               { get; set; }
        [NotNull] public List<OneEuroFilter>                OneEuroFilters              { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter>      RemoveFootSlidingFilters    { get; set; }

        public int TakeReferenceId { get; set; }
        /// <summary>
        /// This is the only clip member that may be null. Upgrade checks it before converting
        /// rather than passing null to AnimationBundle.Upgrade.
        /// </summary>
        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }
        public int? AnimatableId { get; set; }
        public float Begin { get; set; }
        
        /// <summary>
        /// Apart from AnimationBundleSample, every reference in old is dereferenced, so a null
        /// filter list or a null RecordingSettings throws. TakeReferenceId and AnimatableId are
        /// copied unchanged, so they keep the same id values they held in V7.
        /// </summary>
        [NotNull]
        public static Clip Upgrade([NotNull] global::Brilemex.Serialization.V7.Clip old) => new()
        {
            Name                        = old.Name,
            CroppedStart                = old.CroppedStart,
            CroppedEnd                  = old.CroppedEnd,
            RecordingSettings           = RecordingSettings.Upgrade(old.RecordingSettings),
            KeyframeReductionFilters    = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
            LipSyncFilters              = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
            MedianFilters               = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
            OneEuroFilters              = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
            RemoveFootSlidingFilters    = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),

            TakeReferenceId         = old.TakeReferenceId,
            AnimationBundleSample   = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
            AnimatableId            = old.AnimatableId,
            Begin                   = old.Begin,
        };
    }
    #region Filters


    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }
        
        [NotNull] public static KeyframeReductionFilter Upgrade([NotNull] global::Brilemex.Serialization.V7.KeyframeReductionFilter old) => new() { ReductionAmount = old.ReductionAmount };
    }

    /// <summary>
    /// Upgrade ignores the contents of old and returns a fresh instance, so each V7 entry still
    /// gives one V8 entry and the list counts match.
    /// </summary>
    public sealed class LipSyncFilter
    {
        //No values for the Lip Sync Filter.
        
        [NotNull] public static LipSyncFilter Upgrade([NotNull] global::Brilemex.Serialization.V7.LipSyncFilter old) => new();
    }

    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }
        
        /// <summary>
        /// WindowSize is unsigned and copied without a range check, so zero passes through
        /// unchanged.
        /// </summary>
        [NotNull] public static MedianFilter Upgrade([NotNull] global::Brilemex.Serialization.V7.MedianFilter old) => new() { WindowSize = old.WindowSize };
    }

    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart               { get; set; }
        public float    Frequency              { get; set; }
        public float    MinimumCutoffFrequency { get; set; }
        public float    Beta                   { get; set; }
        public float    CutoffForDerivative    { get; set; }

        /// <summary>
        /// The BodyPart cast converts by numeric value, not by name: a V7 value of 2 becomes the V8
        /// BodyPart with value 2, whatever that member is called, and a value with no matching
        /// member is kept without error. The four float parameters are copied as they are.
        /// </summary>
        [NotNull] public static OneEuroFilter Upgrade([NotNull] global::Brilemex.Serialization.V7.OneEuroFilter old) => new()
        {
            BodyPart = (BodyPart)old.BodyPart,
            Frequency = old.Frequency,
            MinimumCutoffFrequency = old.MinimumCutoffFrequency,
            Beta = old.Beta,
            CutoffForDerivative = old.CutoffForDerivative,
        };
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset    { get; set; }
        
        /// <summary>
        /// Threshold and Offset are copied with no validation or clamping.
        /// </summary>
        [NotNull] public static RemoveFootSlidingFilter Upgrade([NotNull] global::Brilemex.Serialization.V7.RemoveFootSlidingFilter old) => new() { Threshold = old.Threshold, Offset = old.Offset };
    }


    #endregion
}
