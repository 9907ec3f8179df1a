using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V35
{
	/// <summary>
	/// Animation system allows to add different animations to an avatar.
	/// Animation bundle is a combination of such animations.
	/// </summary>
	public sealed class AnimationBundle
	{
		/// <summary>
		/// Animation ID of Human Animation.
		/// </summary>
		[CanBeNull] public int? HumanAnimationId { get; set; }

		/// <summary>
		/// Animation ID of Facial Animation.
		/// </summary>
		[CanBeNull] public int? FacialAnimationId { get; set; }

		/// <summary>
		/// Animation ID of LipSync Animation.
		/// </summary>
		[CanBeNull] public int? LipSyncAnimationId { get; set; }

		/// <summary>
		/// Animation ID of AudioClip Animation.
		/// </summary>
		[CanBeNull] public int? AudioClipAnimationId { get; set; }

		/// <summary>
		/// Animation ID of World Pose Animation.
		/// </summary>
		[CanBeNull] public int? WorldPoseAnimationId { get; set; }

		/// <summary>
		/// Animation IDs of video Animations.
		/// </summary>
		[NotNull] public List<int> VideoAnimationIds { get; set; }

		/// <summary>
		/// Contact probabilities for feet (calculated from input video).
		/// </summary>
		[CanBeNull] public List<FootContact> FootContacts { get; set; }

		/// <summary>
		/// Builds a V35 bundle from V34. All animation ids are copied as they are.
		/// VideoAnimationIds shares the old list instance.
		/// </summary>
		[NotNull]
		public new static AnimationBundle Upgrade([NotNull] V34.AnimationBundle old)
		{
			// FootContacts is always null after an upgrade. It is CanBeNull, so readers must
			// handle a missing list on upgraded projects.
			return new AnimationBundle
            {
				HumanAnimationId = old.HumanAnimationId,
				FacialAnimationId = old.FacialAnimationId,
				LipSyncAnimationId = old.LipSyncAnimationId,
				AudioClipAnimationId = old.AudioClipAnimationId,
				WorldPoseAnimationId = old.WorldPoseAnimationId,
				VideoAnimationIds = old.VideoAnimationIds,
				FootContacts = null,
			};
		}
	}
}
