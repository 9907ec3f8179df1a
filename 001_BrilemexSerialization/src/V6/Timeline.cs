/*
 * Models the editing timeline, its tracks of clips, the filters a clip applies and a set of
 * distortion coefficients, and upgrades each of these from its V5 counterpart. Timeline.Upgrade
 * walks down the tree: each track goes through Track.Upgrade, each clip in a track through
 * Clip.Upgrade, and each clip's settings, five filter lists and optional animation bundle through
 * their own Upgrade methods. Select and ToList keep list order and length, so a V5 timeline with
 * two tracks of three clips each comes out as two tracks holding six upgraded clips in the same
 * positions.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V6
{
    public sealed class Timeline
    {
        [NotNull]
        public List<Track> Tracks { get; set; }
        
        public float CurrentTime { get; set; }
        public float? In { get; set; }
        public float? Out { get; set; }
        
        /// <summary>
        /// A null Tracks list on the old timeline makes Select throw, and an empty one yields an
        /// empty list; the time and the in and out points are copied unchanged.
        /// </summary>
        [NotNull]
        public static Timeline Upgrade([NotNull] V5.Timeline old)
        {
            return new Timeline
            {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
        }
    }

    public sealed class Track
    {
        [NotNull]
        public string Name { get; set; }
        
        [NotNull]
        public List<Clip> Clips { get; set; }
        
        [NotNull]
        public static Track Upgrade([NotNull] V5.Track old)
        {
            return new Track
            {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList()
            };
        }
    }

    /// <summary>
    /// A clip points back to its take by TakeReferenceId and keeps its filters in one list per
    /// filter type, so adding a filter type means adding a new list property and a new line in
    /// Upgrade.
    /// </summary>
    public sealed class Clip
    {
        [NotNull]
        public string Name { get; set; }
        
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        
        [NotNull]
        public RecordingSettings RecordingSettings { get; set; }
        
        [NotNull]
        public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        
        [NotNull]
        public List<LipSyncFilter> LipSyncFilters { get; set; }
        
        [NotNull]
        public List<MedianFilter> MedianFilters { get; set; }
        
        [NotNull]
        public List<OneEuroFilter> OneEuroFilters { get; set; }
        
        [NotNull]
        public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        
        public int TakeReferenceId { get; set; }

        [CanBeNull]
        public AnimationBundle AnimationBundleSample { get; set; }
        
        /// <summary>
        /// Animatable ID at time of recording. Note that this is a hint value.
        /// Animatable IDs are not guaranteed to be stable between versions and
        /// over time.
        /// 
        /// If this value is 'null', this take has been imported from a .bvh and
        /// its animation representation is in <see langword="human-rest pose" />.
        /// </summary>
        public int? AnimatableId { get; set; }
        public float Begin { get; set; }
        
        [NotNull]
        public static Clip Upgrade([NotNull] V5.Clip old)
        {
            // AnimationBundleSample is the only nested object checked for null before it is
            // upgraded. A null sample stays null, and a present one is upgraded, which gives it a
            // null triangulated-pose id. Every other nested object and list must be non-null, or
            // its Upgrade or Select throws.
            return new Clip
            {
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = old.KeyframeReductionFilters.Select(KeyframeReductionFilter.Upgrade).ToList(),
                LipSyncFilters = old.LipSyncFilters.Select(LipSyncFilter.Upgrade).ToList(),
                MedianFilters = old.MedianFilters.Select(MedianFilter.Upgrade).ToList(),
                OneEuroFilters = old.OneEuroFilters.Select(OneEuroFilter.Upgrade).ToList(),
                RemoveFootSlidingFilters = old.RemoveFootSlidingFilters.Select(RemoveFootSlidingFilter.Upgrade).ToList(),
                TakeReferenceId = old.TakeReferenceId,
                AnimationBundleSample = old.AnimationBundleSample == null ? null : AnimationBundle.Upgrade(old.AnimationBundleSample),
                AnimatableId = old.AnimatableId,
                Begin = old.Begin,
            };
        }
    }

    public sealed class KeyframeReductionFilter
    {
        public float ReductionAmount { get; set; }
        
        [NotNull]
        public static KeyframeReductionFilter Upgrade([NotNull] V5.KeyframeReductionFilter old)
        {
            return new KeyframeReductionFilter
            {
                ReductionAmount = old.ReductionAmount
            };
        }
    }
    
    /// <summary>
    /// Has no fields, so Upgrade ignores its argument and returns a new instance; only the number
    /// of lip-sync filters on a clip carries over.
    /// </summary>
    public sealed class LipSyncFilter
    {
        [NotNull]
        public static LipSyncFilter Upgrade([NotNull] V5.LipSyncFilter old)
        {
            return new LipSyncFilter();
        }
    }

    /// <summary>
    /// The window size is unsigned, so it can't be negative; zero is not rejected here.
    /// </summary>
    public sealed class MedianFilter
    {
        public uint WindowSize { get; set; }
        
        [NotNull]
        public static MedianFilter Upgrade([NotNull] V5.MedianFilter old)
        {
            return new MedianFilter
            {
                WindowSize = old.WindowSize
            };
        }
    }
    
    public sealed class OneEuroFilter
    {
        public BodyPart BodyPart { get; set; }
        
        public float Frequency { get; set; }
        
        public float MinimumCutoffFrequency { get; set; }
        
        public float Beta { get; set; }
        
        public float CutoffForDerivative { get; set; }
        
        [NotNull]
        public static OneEuroFilter Upgrade([NotNull] V5.OneEuroFilter old)
        {
            // BodyPart is converted with an explicit cast; if both sides are enums, the cast keeps
            // the underlying number and not the name, so V5 and V6 values line up only while both
            // enums number their members the same way.
            return new OneEuroFilter
            {
                BodyPart = (BodyPart)old.BodyPart,
                Frequency = old.Frequency,
                MinimumCutoffFrequency = old.MinimumCutoffFrequency,
                Beta = old.Beta,
                CutoffForDerivative = old.CutoffForDerivative,
            };
        }
    }

    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }
        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V5.RemoveFootSlidingFilter old)
        {
            return new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
        }
    }

    /// <summary>
    /// Five float coefficients copied one to one; VideoAnimation.Upgrade calls this on the V5
    /// video's coefficients.
    /// </summary>
    public sealed class DistortionCoefficients
    {
        public float K1 { get; set; }
        public float K2 { get; set; }
        public float P1 { get; set; }
        public float P2 { get; set; }
        public float K3 { get; set; }
        
        public static DistortionCoefficients Upgrade(V5.DistortionCoefficients old)
        {
            return new DistortionCoefficients
            {
                K1 = old.K1,
                K2 = old.K2,
                P1 = old.P1,
                P2 = old.P2,
                K3 = old.K3,
            };
        }
    }
}
