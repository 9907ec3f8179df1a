using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization {
    /// <summary>
    /// Current-format track. It holds its clips together with the lock, visibility, sampling and
    /// group-expansion flags shown in the editor.
    /// </summary>
    public sealed class Track {
        /// <summary>
        /// Clips currently on this track.
        /// </summary>
        [NotNull]
        public List<Clip> Clips {get;set;}

        /// <summary>
        /// True if track locked, False by default.
        /// </summary>
        public bool Locked {get;set;}

        /// <summary>
        /// Track name.
        /// </summary>
        [NotNull]
        public string Name {get;set;}

        /// <summary>
        /// Is the reach tracks group expanded?
        /// </summary>
        public bool ReachTracksExpanded {get;set;}

        /// <summary>
        /// Is the salient body track group expanded?
        /// </summary>
        public bool SalientBodyExpanded {get;set;}

        /// <summary>
        /// Is the salient face track group expanded?
        /// </summary>
        public bool SalientFaceExpanded {get;set;}

        /// <summary>
        /// Is the salient left hand track group expanded?
        /// </summary>
        public bool SalientLeftHandExpanded {get;set;}

        /// <summary>
        /// Is the salient right hand track group expanded?
        /// </summary>
        public bool SalientRightHandExpanded {get;set;}

        /// <summary>
        /// True if track sampling, False by default.
        /// </summary>
        public bool Sampling {get;set;}

        /// <summary>
        /// True if audio track sampling, False by default.
        /// </summary>
        public bool SamplingAudio {get;set;}

        /// <summary>
        /// True if visible (hidden otherwise).
        /// </summary>
        public bool Visible {get;set;}

        /// <summary>
        /// Every flag is copied one for one. The clips are converted in order through Clip.Upgrade,
        /// which keeps their sequence on the track.
        /// </summary>
        [NotNull]
        public static Track Upgrade([NotNull] global::Brilemex.Serialization.V46.Track old) {
            // A null Clips list in the old record makes Select throw here, because nothing
            // supplies an empty fallback.
            return new Track {
                Name = old.Name,
                Clips = old.Clips.Select(Clip.Upgrade).ToList(),
                Sampling = old.Sampling,
                Locked = old.Locked,
                Visible = old.Visible,
                SamplingAudio = old.SamplingAudio,
                ReachTracksExpanded = old.ReachTracksExpanded,
                SalientBodyExpanded = old.SalientBodyExpanded,
                SalientFaceExpanded = old.SalientFaceExpanded,
                SalientLeftHandExpanded = old.SalientLeftHandExpanded,
                SalientRightHandExpanded = old.SalientRightHandExpanded
            };
        }
    }
}
