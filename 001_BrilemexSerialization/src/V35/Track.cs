using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Corresponds to a timeline track.
	/// </summary>
	public sealed class Track
	{
		/// <summary>
		/// Name of the track.
		/// </summary>
		[NotNull] public string Name { get; set; }

		/// <summary>
		/// List of clips for this track.
		/// </summary>
		[NotNull] public List<Clip> Clips { get; set; }

		/// <summary>
		/// Indicates if the track is sampling right now.
		/// </summary>
		public bool Sampling { get; set; }

		/// <summary>
		/// Indicates if the track has been locked.
		/// </summary>
		public bool Locked { get; set; }

		/// <summary>
		/// Indicates if the track is visible.
		/// </summary>
		public bool Visible { get; set; }

		/// <summary>
		/// Sampling audio from camera device on the timeline.
		/// </summary>
		public bool SamplingAudio { get; set; }

		/// <summary>
		/// Reach tracks expanded.
		/// </summary>
        public bool ReachTracksExpanded { get; set; }

		/// <summary>
		/// Salient tracks expanded.
		/// </summary>
        public bool SalientTracksExpanded { get; set; }

        /// <summary>
        /// Builds a V35 track from V34. Each clip goes through Clip.Upgrade in order, and all flags
        /// are copied as they are, including both expanded states.
        /// </summary>
        [NotNull]
		public new static Track Upgrade([NotNull] V34.Track old)
		{
			// Clips gets a new list, and an empty old list gives an empty one.
			return new Track
			{
				Name = old.Name,
				Clips = old.Clips.Select(Clip.Upgrade).ToList(),
				Sampling = old.Sampling,
				Locked = old.Locked,
				Visible = old.Visible,
				SamplingAudio = old.SamplingAudio,
				ReachTracksExpanded = old.ReachTracksExpanded,
				SalientTracksExpanded = old.SalientTracksExpanded,
			};
		}
	}
}
