/*
 * Models the project timeline as a list of tracks that hold clips, and upgrades it from V26.
 * Timeline.Upgrade rebuilds each track through Track.Upgrade, which rebuilds each clip through
 * Clip.Upgrade; list order is kept at both levels.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V27
{
    /// <summary>
    /// Timeline-level playhead and optional In and Out bounds, kept separately from each Take's own
    /// values.
    /// </summary>
    public sealed class Timeline
    {
        [NotNull] public List<Track> Tracks { get; set; }

        public float CurrentTime { get; set; }

        public float? In { get; set; }

        public float? Out { get; set; }

        [NotNull]
        public static Timeline Upgrade([NotNull] V26.Timeline old)
        {
            return new Timeline {
                Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
                CurrentTime = old.CurrentTime,
                In = old.In, 
                Out = old.Out
            };
        }
    }

    public sealed class Track
    {
        [NotNull] public string Name { get; set; }

        [NotNull] public List<Clip> Clips { get; set; }

        public bool Sampling { get; set; }

        public bool Locked { get; set; }

        /// <summary>
        /// Upgrade copies all four flags below and the expansion states unchanged.
        /// </summary>
        public bool Visible { [UsedImplicitly] get; set; }

        public bool SamplingAudio { [UsedImplicitly] get; set; }

        public bool ReachTracksExpanded { get; set; }

        public bool SalientTracksExpanded { get; set; }

        [NotNull]
        public static Track Upgrade([NotNull] V26.Track old)
        {
            return new Track {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientTracksExpanded = old.SalientTracksExpanded
            };
        }
    }
}
