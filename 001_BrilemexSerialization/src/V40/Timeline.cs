/*
 * Holds tracks, annotations, a current time and optional in and out points; Upgrade builds new
 * lists by upgrading each track and annotation in order, and copies the remaining values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class Timeline {
		[NotNull] public List<Annotation> Annotations { get; set; }
		public float      CurrentTime {
			get; set;
		}
		public int?         In          { get; set; }
		public int?         Out         { get; set; }
		[NotNull] public List<Track>      Tracks      { get; set; }

		[NotNull]
		public static Timeline Upgrade([NotNull] V39.Timeline old) =>
			new Timeline {
				Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
				Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(), CurrentTime = old.CurrentTime,
				In = old.In, Out = old.Out
			};
	}
}
