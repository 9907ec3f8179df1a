using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Full timeline data of Actor.
	/// </summary>
	public sealed class Timeline
	{
		/// <summary>
		/// List of tracks data of the timeline.
		/// </summary>
		[NotNull] public List<Track> Tracks { get; set; }

		/// <summary>
		/// List of annotations drawn on the timeline.
		/// </summary>
		[NotNull] public List<Annotation> Annotations { get; set; }

		/// <summary>
		/// Current <see cref="float"/> time of the timeline.
		/// </summary>
		public float CurrentTime { get; set; }

		/// <summary>
		/// From which frame the timeline should render the Actor animation.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int? In { get; set; }

		/// <summary>
		/// To which frame the timeline should render the Actor animation.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int? Out { get; set; }

		/// <summary>
		/// Builds a V35 timeline from V34. Tracks and annotations are each upgraded in order into
		/// new lists. Time and the nullable In and Out frames are copied as they are.
		/// </summary>
		[NotNull]
		public new static Timeline Upgrade([NotNull] V34.Timeline old)
		{
			// An empty track or annotation list gives an empty list, not null.
			return new Timeline
			{
				Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
				Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
				CurrentTime = old.CurrentTime,
				In = old.In,
				Out = old.Out,
			};
		}
	}
}
