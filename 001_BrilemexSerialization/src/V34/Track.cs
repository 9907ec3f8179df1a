using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34 {
    /// <summary>
    /// Track with <see cref="Clip"/> and various properties about itself
    /// </summary>
    /// <seealso cref="V33.Track"/>
    public sealed class Track {
        /// <summary>
        /// From where is this track tracking?
        /// </summary>
        [NotNull]
        public string Name { get; set; }
        /// <summary>
        /// The clips in this track, may be empty
        /// </summary>
        [NotNull]
        public List<Clip> Clips { get; set; }
        /// <summary>
        /// Does this track drive animation?
        /// </summary>
        /// <remarks>
        /// Only audio tracks may be silent.
        /// There may not exist more than one sampling track per scene.
        /// </remarks>
        public bool Sampling { get; set; }
        /// <summary>
        /// Disallow user manipulation of this track
        /// </summary>
        public bool Locked { get; set; }
        /// <summary>
        /// Show or hide this track in the UI
        /// </summary>
        public bool Visible { get; set; }
        /// <summary>
        /// Only applies to video tracks
        /// </summary>
        public bool SamplingAudio { get; set; }
        /// <summary>
        /// Only applies to audio tracks
        /// </summary>
        public bool ReachTracksExpanded { get; set; }
        /// <summary>
        /// Only applies to audio tracks
        /// </summary>
        public bool SalientTracksExpanded { get; set; }

        /// <summary>
        /// Upgrades a V33 track to V34
        /// </summary>
        /// <param name="old">V33 track</param>
        /// <returns>V34 track</returns>
        [NotNull]
        public static Track Upgrade([NotNull] V33.Track old) {
            // Clips are upgraded one by one, keeping their order within the track. The Sampling
            // flag is copied as is, so a project already holding more than one sampling track is
            // carried over unchanged.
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
