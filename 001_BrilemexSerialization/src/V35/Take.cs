using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Take, that is recorded for one actor.
	/// </summary>
	public sealed class Take
	{
		/// <summary>
		/// Take ID. It must be valid across the studio (a database key).
		/// NOTE: Take and partial takes are processed separately and have different ids.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Corresponding avatar ID or null, when not assigned.
		/// </summary>
		public int? BrilemexId { get; set; }

		/// <summary>
		/// Name of the take. NOTE: Must not be empty.
		/// </summary>
		[NotNull] public string Name { get; set; }

		/// <summary>
		/// Frame from which the timeline renders the animation.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int? In { get; set; }

		/// <summary>
		/// Frame to which the timeline renders the animation. If null, animation length is used.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int? Out { get; set; }

		/// <summary>
		/// The time is needed to generate a currentFrame for Timeline.
		/// </summary>
		public float CurrentTime { get; set; }

		/// <summary>
		/// Recording settings.
		/// </summary>
		[NotNull] public RecordingSettings RecordingSettings { get; set; }

		/// <summary>
		/// Animation bundle, that contains parts of what Brilemex can perform.
		/// </summary>
		[NotNull] public AnimationBundle AnimationBundle { get; set; }

		/// <summary>
		/// Animation ID of Take that is a calibration pose for this one.
		/// </summary>
		public int? CalibrationTakeReferenceId { get; set; }

		/// <summary>
		/// Name of the latest lens preset used in this Take.
		/// </summary>
		[NotNull] public string CurrentLensPreset { get; set; }

		/// <summary>
		/// Intervals in which the mocapping has been done.
		/// </summary>
		[NotNull] public List<Interval> MocapIntervals { get; set; }

		/// <summary>
		/// Indicates if the take is a pose take.
		/// </summary>
		public bool IsPose { get; set; }

		/// <summary>
		/// Builds a V35 take from a V34 take. Nested settings and the bundle go through their own
		/// upgrades. The V34 HumanMotionFromMocap list becomes MocapIntervals here, one Interval
		/// per entry and in the same order.
		/// </summary>
		[NotNull]
		public new static Take Upgrade([NotNull] V34.Take old)
		{
			// In, Out and CalibrationTakeReferenceId stay nullable and are copied as they are, so
			// a null Out still means the animation length is used.
			return new Take
			{
				Id = old.Id,
				BrilemexId = old.BrilemexId,
				Name = old.Name,
				In = old.In,
				Out = old.Out,
				CurrentTime = old.CurrentTime,
				RecordingSettings = V35.RecordingSettings.Upgrade(old.RecordingSettings),
				AnimationBundle = V35.AnimationBundle.Upgrade(old.AnimationBundle),
				CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
				CurrentLensPreset = old.CurrentLensPreset,
				MocapIntervals = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
				IsPose = old.IsPose,
			};
		}
	}
}
