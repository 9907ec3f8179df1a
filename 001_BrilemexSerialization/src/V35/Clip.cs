using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Clip that corresponds to a take to be played on the timeline.
	/// </summary>
	public sealed class Clip
	{
		/// <summary>
		/// ID of the clip that must be unique.
		/// </summary>
		public int Id { get; set; }

		/// <summary>
		/// Frame from which this clip starts on the timeline beginning.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int Begin { get; set; }

		/// <summary>
		/// Name of the clip.
		/// </summary>
		[NotNull] public string Name { get; set; }

		/// <summary>
		/// When clip is cropped this value determines it's beginning.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int CroppedStart { get; set; }

		/// <summary>
		/// When clip is cropped this value determines it's end.
		///
		/// NOTE: Decode with <see cref="AnimationSystemTextJsonDecoder"/>, mind special encoding
		/// for integer properties.
		/// </summary>
		public int CroppedEnd { get; set; }

		/// <summary>
		/// Recording settings for this clip.
		/// </summary>
		[NotNull] public RecordingSettings RecordingSettings { get; set; }

		/// <summary>
		/// Indicates if this clip has a LipSync filter.
		/// </summary>
		public bool HasLipSyncFilter { get; set; }

		/// <summary>
		/// The take to which this clip refers to.
		/// </summary>
		public int TakeReferenceId { get; set; }

		/// <summary>
		/// Animation bundle sample.
		/// it is required for Db1 retake to store animations of not full take
		/// </summary>
		[CanBeNull] public AnimationBundle AnimationBundleSample { get; set; }

		/// <summary>
		/// Corresponding avatar ID or null, when not assigned.
		/// </summary>
		public int? BrilemexId { get; set; }

		/// <summary>
		/// IDs of grouped layers. Only for V4 tracks.
		/// </summary>
		[NotNull] public List<int> GroupIds { get; set; }

		/// <summary>
		/// Indicates if the clip is a pose take.
		/// </summary>
		public bool IsPose { get; set; }

		/// <summary>
		/// Resting face ARKit blendshape values that are used in the V5 pipelines.
		/// </summary>
		[NotNull] public float[] RestingFaceBlendShapes { get; set; }

		/// <summary>
		/// Contains ReachAnimation. Only one ReachAnimation is supported.
		/// </summary>
		[NotNull] public List<ReachAnimation> ReachAnimations { get; set; }

		/// <summary>
		/// Contains SalientAnimation.
		/// </summary>
		[NotNull] public List<SalientAnimation> SalientAnimations { get; set; }

		/// <summary>
		/// Capture orientation offset.
		/// </summary>
        public Vector3 RotationOffset { get; set; }

		/// <summary>
		/// Capture position offset.
		/// </summary>
        public Vector3 PositionOffset { get; set; }

		/// <summary>
		/// Builds a V35 clip from V34. Recording settings and reach and salient animations are
		/// upgraded into new objects. GroupIds and RestingFaceBlendShapes are shared by reference.
		/// </summary>
		[NotNull]
		public static Clip Upgrade([NotNull] V34.Clip old)
		{
			// AnimationBundleSample stays null when the old one is missing. When it is present,
			// its FootContacts will be null after the upgrade. The offsets are Vector3 structs and
			// are copied by value.
			return new Clip
			{
				Id = old.Id,
				Name = old.Name,
				CroppedStart = old.CroppedStart,
				CroppedEnd = old.CroppedEnd,
				RecordingSettings = V35.RecordingSettings.Upgrade(old.RecordingSettings),
				HasLipSyncFilter = old.HasLipSyncFilter,
				TakeReferenceId = old.TakeReferenceId,
				AnimationBundleSample = old.AnimationBundleSample != null
					? AnimationBundle.Upgrade(old.AnimationBundleSample)
					: null,
				BrilemexId = old.BrilemexId,
				Begin = old.Begin,
				GroupIds = old.GroupIds,
				IsPose = old.IsPose,
				RestingFaceBlendShapes = old.RestingFaceBlendShapes,
				ReachAnimations = old.ReachAnimations.Select(ReachAnimation.Upgrade).ToList(),
				SalientAnimations = old.SalientAnimations.Select(SalientAnimation.Upgrade).ToList(),
				RotationOffset = old.RotationOffset,
				PositionOffset = old.PositionOffset,
			};
		}
	}
}
