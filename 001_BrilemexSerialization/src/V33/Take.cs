/*
 * Moves a take and its settings from V32 to V33. Take.Upgrade copies the ids, name, range and
 * time, and rebuilds the nested RecordingSettings, AnimationBundle and each HumanMotionFromMocap
 * interval through their own Upgrade methods. BrilemexId and the animation ids in AnimationBundle
 * are plain ints copied unchanged, matching the Id values that the other Upgrade methods also copy
 * unchanged. The HumanBones array and the VideoAnimationIds list end up shared with the V32
 * objects.
 */
using System.Collections.Generic;
using System.Linq;

#pragma warning disable 0612
#pragma warning disable 1591

namespace Brilemex.Serialization.V33
{
	public sealed class Take
	{
		public int Id { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string Name { get; set; } = default;
		/// <summary>
		/// A null value stays null through Upgrade, and nothing here checks that a set id exists.
		/// </summary>
		public int? BrilemexId { get; set; } = default;
		[JetBrains.Annotations.NotNull] public RecordingSettings RecordingSettings { get; set; } = default;
		[JetBrains.Annotations.NotNull] public AnimationBundle AnimationBundle { get; set; } = default;
		/// <summary>
		/// In and Out are nullable bounds copied unchanged; Upgrade does not check that In is at
		/// most Out.
		/// </summary>
		public int? In { get; set; } = default;
		public int? Out { get; set; } = default;
		public float CurrentTime { get; set; } = default;
		public int? CalibrationTakeReferenceId { get; set; } = default;
		[JetBrains.Annotations.NotNull] public string CurrentLensPreset { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<Interval> HumanMotionFromMocap { get; set; } = default;
		public bool IsPose { get; set; } = default;

		/// <summary>
		/// The assignment order differs from the declaration order, which has no effect because
		/// each member is read from old independently.
		/// </summary>
		[JetBrains.Annotations.NotNull]
		public static Take Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.Take old)
			=> new Take
			{
				Id = old.Id,
				BrilemexId = old.BrilemexId,
				Name = old.Name,
				In = old.In,
				Out = old.Out,
				CurrentTime = old.CurrentTime,
				RecordingSettings = RecordingSettings.Upgrade(old.RecordingSettings),
				AnimationBundle = AnimationBundle.Upgrade(old.AnimationBundle),
				CalibrationTakeReferenceId = old.CalibrationTakeReferenceId,
				CurrentLensPreset = old.CurrentLensPreset,
				HumanMotionFromMocap = old.HumanMotionFromMocap.Select(Interval.Upgrade).ToList(),
				IsPose = old.IsPose,
			};
	}

	/// <summary>
	/// Upgrade keeps From and To exactly as given, even when From exceeds To.
	/// </summary>
	public sealed class Interval
	{
		public int From { get; set; } = default;
		public int To { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static Interval Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.Interval old)
			=> new Interval
			{
				From = old.From,
				To = old.To,
			};
	}

	public sealed class RecordingSettings
	{
		public bool Facial { get; set; } = default;
		public bool LipSync { get; set; } = default;
		public bool Audio { get; set; } = default;
		/// <summary>
		/// Holds one flag per entry. Upgrade shares the V32 array instance, so its length is
		/// whatever the old data had.
		/// </summary>
		[JetBrains.Annotations.NotNull] public bool[] HumanBones { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static RecordingSettings Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.RecordingSettings old)
			=> new RecordingSettings
			{
				Facial = old.Facial,
				LipSync = old.LipSync,
				Audio = old.Audio,
				HumanBones = old.HumanBones,
			};
	}

	public sealed class AnimationBundle
	{
		[JetBrains.Annotations.CanBeNull] public int? HumanAnimationId { get; set; } = default;
		[JetBrains.Annotations.CanBeNull] public int? FacialAnimationId { get; set; } = default;
		[JetBrains.Annotations.CanBeNull] public int? LipSyncAnimationId { get; set; } = default;
		[JetBrains.Annotations.CanBeNull] public int? AudioClipAnimationId { get; set; } = default;
		[JetBrains.Annotations.CanBeNull] public int? WorldPoseAnimationId { get; set; } = default;
		[JetBrains.Annotations.NotNull] public List<int> VideoAnimationIds { get; set; } = default;

		[JetBrains.Annotations.NotNull]
		public static AnimationBundle Upgrade([JetBrains.Annotations.NotNull] global::Brilemex.Serialization.V32.AnimationBundle old)
			=> new AnimationBundle
			{
				HumanAnimationId = old.HumanAnimationId,
				FacialAnimationId = old.FacialAnimationId,
				LipSyncAnimationId = old.LipSyncAnimationId,
				AudioClipAnimationId = old.AudioClipAnimationId,
				WorldPoseAnimationId = old.WorldPoseAnimationId,
				VideoAnimationIds = old.VideoAnimationIds,
			};
	}
}
