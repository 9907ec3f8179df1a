using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V38
{
	#region Data

	[Serializable]
	public sealed class AnimationBundle
	{
		#region Raw Input

		/// <summary>
		///     An uncompressed video file containing video frames and audio packets for the original raw footage.
		/// </summary>
		[CanBeNull]
		public VideoAnimation Video { get; set; }

		/// <summary>
		///     The audio clip for the original raw footage.
		/// </summary>
		[CanBeNull]
		public AudioClipAnimation Audio { get; set; }

		/// <summary>
		///     The Unity body poses that directly mirror what the computer vision/AI gave us.
		/// </summary>
		[CanBeNull]
		public BodyPoses NoisyBody { get; set; }

		/// <summary>
		///     The Unity finger poses that directly mirror what the computer vision/AI gave us.
		/// </summary>
		[CanBeNull]
		public FingerPoses NoisyFingers { get; set; }

		#endregion

		#region Animations

		/// <summary>
		///     Time spans where the smoothed upper body animation data is valid. Everything outside of the given inervals is
		///     removed
		///     even if it was filled in by the interpolation algorithm.
		/// </summary>
		[NotNull]
		public List<Interval> HasSmoothedBody { get; set; }

		/// <summary>
		///     Time spans where the smoothed finger animation data is valid. Everything outside of the given inervals is removed
		///     even if it was filled in by the interpolation algorithm.
		/// </summary>
		[NotNull]
		public List<Interval> HasSmoothedFingers { get; set; }

		/// <summary>
		///     Time spans where the smoothed face animation data is valid. Everything outside of the given inervals is removed
		///     even if it was filled in by the interpolation algorithm.
		/// </summary>
		[NotNull]
		public List<Interval> HasSmoothedFace { get; set; }

		/// <summary>
		/// Null when no smoothed body data exists. HasSmoothedBody limits where this data is valid.
		/// </summary>
		[CanBeNull]
		public HumanAnimation SmoothedHuman { get; set; }

		[CanBeNull]
		public FaceAnimation SmoothedFace { get; set; }

		[CanBeNull]
		public LipSyncAnimation LipSync { get; set; }

		/// <summary>
		///     Time spans where the body animation has been cleaned up by the foot grounding algorithm. This is not computed over
		///     the whole unified timeline, but instead solves for collections of continuous Takes. This permits
		///     a more natural sounding cleanup. Also, should any take be re-ordered or removed, the computation
		///     will need to be repeated, and the resulting time span information will also need to be updated.
		/// </summary>
		[NotNull]
		public List<Interval> HasCleanedBody { get; set; }

		/// <summary>
		/// Null until foot grounding has run. HasCleanedBody marks the spans this data covers.
		/// </summary>
		[CanBeNull]
		public HumanAnimation CleanBody { get; set; }

		/// <summary>
		/// May be null, unlike the interval lists. Upgrade keeps a null list as null and does not
		/// turn it into an empty one.
		/// </summary>
		[CanBeNull]
		public List<FootContact> FootContacts { get; set; }

		#endregion

		[NotNull]
		public static AnimationBundle Upgrade([NotNull] V37.AnimationBundle old)
		{
			AnimationBundle x = new AnimationBundle();
			x.Video                   = old.Video != null ? VideoAnimation.Upgrade( old.Video ) : null;
			x.Audio                   = old.Audio != null ? AudioClipAnimation.Upgrade( old.Audio ) : null;
			x.NoisyBody               = old.NoisyBody != null ? BodyPoses.Upgrade( old.NoisyBody ) : null;
			x.NoisyFingers            = old.NoisyFingers != null ? FingerPoses.Upgrade( old.NoisyFingers ) : null;
			x.HasSmoothedBody         = old.HasSmoothedBody.Select( Interval.Upgrade ).ToList();
			x.HasSmoothedFingers      = old.HasSmoothedFingers.Select( Interval.Upgrade ).ToList();
			x.HasSmoothedFace         = old.HasSmoothedFace.Select( Interval.Upgrade ).ToList();
			x.SmoothedHuman           = old.SmoothedHuman != null ? HumanAnimation.Upgrade( old.SmoothedHuman ) : null;
			x.SmoothedFace            = old.SmoothedFace != null ? FaceAnimation.Upgrade( old.SmoothedFace ) : null;
			x.LipSync                 = old.LipSync != null ? LipSyncAnimation.Upgrade( old.LipSync ) : null;
			x.HasCleanedBody          = old.HasCleanedBody.Select( Interval.Upgrade ).ToList();
			x.CleanBody               = old.CleanBody != null ? HumanAnimation.Upgrade( old.CleanBody ) : null;
			x.FootContacts = old.FootContacts != null
				                 ? old.FootContacts.Select( FootContact.Upgrade ).ToList()
				                 : null;
			return x;
		}
	}

	#endregion
}
