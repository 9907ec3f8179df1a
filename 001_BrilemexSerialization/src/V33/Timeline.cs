/*
 * Carries the project timeline into V33. Timeline.Upgrade rebuilds each track through
 * Track.Upgrade and each annotation through Annotation.Upgrade in list order, and copies the
 * current time and the optional In and Out bounds. Annotation keeps its V32 Lines jagged-array
 * instance, so every inner point array is shared too.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0612
#pragma warning disable 1591


namespace Brilemex.Serialization.V33
{
	public sealed class Timeline
	{
		[JetBrains.Annotations.NotNull] public List<Track> Tracks { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<Annotation> Annotations { get; set; } = default;
		public float CurrentTime { get; set; } = default;
		public int? In { get; set; } = default;
		public int? Out { get; set; } = default;

		/// <summary>
		/// Null Tracks or Annotations make Select throw ArgumentNullException.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static Timeline Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.Timeline old)
			=> new Timeline
			{
				Tracks = old.Tracks.Select(Track.Upgrade).ToList(),
				Annotations = old.Annotations.Select(Annotation.Upgrade).ToList(),
				CurrentTime = old.CurrentTime,
				In = old.In,
				Out = old.Out,
			};
	}

	public sealed class Annotation
	{
		public int Frame { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string Message { get; set; } = default;
		/// <summary>
		/// The inner arrays may differ in length; Upgrade neither checks nor copies them.
		/// </summary>
		[JetBrains.Annotations.NotNull] public Vector2[][] Lines { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static Annotation Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.Annotation old)
			=> new Annotation
			{
				Frame = old.Frame,
				Message = old.Message,
				Lines = old.Lines,
			};
	}
}
