/*
 * Upgrades a V2 timeline to V3 by rebuilding its tracks and clips, and declares the
 * filter-settings records a V3 clip can hold. Most of the change is in Clip.Upgrade, which gathers
 * the V2 clip's separate animation ids into one AnimationBundle and starts every filter list empty
 * regardless of the V2 clip. Track and clip order is kept, because both lists are mapped with
 * Select and ToList.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V3 {
    public sealed class Timeline {
        /// <summary>
        ///     All the tracks in the timeline.
        /// </summary>
        [NotNull] public List<Track> Tracks { get; set; }
        
        /// <summary>
        ///     The current time in the timeline.
        /// </summary>
        public float CurrentTime { get; set; }

        /// <summary>
        ///     Beginning of the in/out range.
        /// </summary>
        public float? In { get; set; }
        
        /// <summary>
        ///     End of the in/out range.
        /// </summary>
        public float? Out { get; set; }
        
        
        /// <summary>
        /// Tracks keep their order; the current time and the nullable In/Out range are copied as
        /// is, with null left as null.
        /// </summary>
        [NotNull] public static Timeline Upgrade([NotNull] V2.Timeline old) {
            return new Timeline {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In,
                Out = old.Out,
            };
        }
    }

    public sealed class Track {
        [NotNull] public string Name { get; set; }
        [NotNull] public List<Clip> Clips { get; set; }
        
        [NotNull] public static Track Upgrade([NotNull] V2.Track old) {
            return new Track {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
            };
        }
    }

    public sealed class Clip {
        [NotNull] public string Name { get; set; }
        public float CroppedStart { get; set; }
        public float CroppedEnd { get; set; }
        [NotNull] public RecordingSettings RecordingSettings { get; set; }
        [NotNull] public List<KeyframeReductionFilter> KeyframeReductionFilters { get; set; }
        [NotNull] public List<LipSyncFilter> LipSyncFilters { get; set; }
        [NotNull] public List<MedianFilter> MedianFilters { get; set; }
        [NotNull] public List<OneEuroFilter> OneEuroFilters { get; set; }
        [NotNull] public List<RemoveFootSlidingFilter> RemoveFootSlidingFilters { get; set; }
        [NotNull] public AnimationBundle AnimationBundleOriginal { get; set; }
        /// <summary>
        /// Upgrade always sets this to null, so every clip coming from V2 has only its original
        /// bundle.
        /// </summary>
        [CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }
        
        public int? AnimatableId { get; set; }
        
        public float Begin { get; set; }
        
        [NotNull] public static Clip Upgrade([NotNull] V2.Clip old) {
            
            // The V2 clip's five animation ids become the original bundle, each copied with null
            // kept as null. VideoAnimationIds gets a fresh empty list, so it is never null and
            // never shared between clips.
            var animationBundle = new AnimationBundle {
                HumanAnimationId = old.HumanAnimationId,
                FacialAnimationId = old.FacialAnimationId,
                LipSyncAnimationId = old.LipSyncAnimationId,
                AudioClipAnimationId = old.AudioClipAnimationId,
                TransformAnimationId = old.TransformAnimationId,
                VideoAnimationIds = new List<int>(),
            };
            
            // Every upgraded clip starts with five empty filter lists and no sample bundle; the
            // name, crop range, Begin, AnimatableId and recording settings are what carry over
            // from the V2 clip.
            var upgraded = new Clip {
                Name = old.Name,
                CroppedStart = old.CroppedStart,
                CroppedEnd = old.CroppedEnd,
                RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
                KeyframeReductionFilters = new List<KeyframeReductionFilter>(),
                LipSyncFilters = new List<LipSyncFilter>(),
                MedianFilters = new List<MedianFilter>(),
                OneEuroFilters = new List<OneEuroFilter>(),
                RemoveFootSlidingFilters = new List<RemoveFootSlidingFilter>(),
                AnimationBundleOriginal = animationBundle,
                AnimationBundleSample = null,
                AnimatableId = old.AnimatableId,
                Begin = old.Begin,
            };

            return upgraded;
        }
    }

    public class KeyframeReductionFilter {
        public float ReductionAmount { get; set; }
    }
    
    public class LipSyncFilter {
        // Empty filter.
    }
    
    public class MedianFilter {
        /// <summary>
        /// Unsigned, so a negative window cannot be stored, though zero still can.
        /// </summary>
        public uint WindowSize { get; set; }
    }
    
    /// <summary>
    /// Holds tuning values for one BodyPart; a clip can list several of these in OneEuroFilters,
    /// and nothing here prevents two entries for the same body part.
    /// </summary>
    public class OneEuroFilter {
        public BodyPart BodyPart { get; set; }
        public float Frequency { get; set; }
        public float MinimumCutoffFrequency { get; set; }
        public float Beta { get; set; }
        public float CutoffForDerivative { get; set; }
    }
    
    public class RemoveFootSlidingFilter {
        public float Threshold { get; set; }
        public float Offset { get; set; }
    }
}
