/*
 * Holds a named list of clips with lock, visibility, sampling and expansion flags; Upgrade
 * upgrades each clip into a new list and copies the matching flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class Track {
		[NotNull] public List<Clip> Clips                    { get; set; }
		public bool          Locked {
			get; set;
		}
		[NotNull] public string        Name                     { get; set; }
		public bool          ReachTracksExpanded      { get; set; }
		public bool          SalientBodyExpanded      { get; set; }
		public bool          SalientFaceExpanded      { get; set; }
		public bool          SalientLeftHandExpanded  { get; set; }
		public bool          SalientRightHandExpanded { get; set; }
		public bool          Sampling                 { get; set; }
		public bool          SamplingAudio            { get; set; }
		public bool          Visible                  { get; set; }

		[NotNull]
		public static Track Upgrade([NotNull] V39.Track old) =>
			new Track {
				Name = old.Name, Clips = old.Clips.Select(Clip.Upgrade).ToList(), Sampling = old.Sampling,
				Locked = old.Locked, Visible = old.Visible, SamplingAudio = old.SamplingAudio,
				ReachTracksExpanded = old.ReachTracksExpanded, SalientBodyExpanded = old.SalientTracksExpanded,
				SalientFaceExpanded = false, SalientLeftHandExpanded = false, SalientRightHandExpanded = false
			};
	}
}
