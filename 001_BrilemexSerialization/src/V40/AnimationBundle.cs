/*
 * Converts a V39 animation bundle into the V40 shape by calling each member type's own Upgrade, so
 * the whole nested tree is rebuilt from the top down. Optional parts stay null when their source
 * part is null, and the interval lists are rebuilt as new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

namespace Brilemex.Serialization.V40 {
	[Serializable, PublicAPI]
	public sealed class AnimationBundle {
		/// <summary>
		/// Parts marked CanBeNull are optional, and Upgrade leaves each one null when its V39
		/// counterpart is null.
		/// </summary>
		[CanBeNull] public AudioClipAnimation       Audio            { get; set; }
		[CanBeNull] public HumanAnimation           CleanBody        { get; set; }
		[CanBeNull] public List<FootContact>        FootContacts     { get; set; }
		/// <summary>
		/// The interval lists must be non-null, because Upgrade builds each one from the old list
		/// with no null guard.
		/// </summary>
		[NotNull]   public List<Interval>           HasCleanedBody   { get; set; }
		[NotNull]   public List<Interval>           HasSmoothedBody  { get; set; }
		[NotNull]   public List<Interval>           HasSmoothedFace  { get; set; }
		[NotNull]   public List<Interval>           HasSmoothedFingers { get; set; }
		[CanBeNull] public LipSyncAnimation         LipSync          { get; set; }
		[CanBeNull] public BodyPoses                NoisyBody        { get; set; }
		[CanBeNull] public FingerPoses              NoisyFingers     { get; set; }
		[CanBeNull] public FaceAnimation            SmoothedFace     { get; set; }
		[CanBeNull] public HumanAnimation           SmoothedHuman    { get; set; }
		[CanBeNull] public VideoAnimation           Video            { get; set; }

		[NotNull]
		public static AnimationBundle Upgrade([NotNull] V39.AnimationBundle old) {
			var bundle = new AnimationBundle();
			bundle.Video = old.Video is V39.VideoAnimation video ? VideoAnimation.Upgrade(video) : null;
			bundle.Audio = old.Audio is V39.AudioClipAnimation audio ? AudioClipAnimation.Upgrade(audio) : null;
			bundle.NoisyBody = old.NoisyBody is V39.BodyPoses noisyBody ? BodyPoses.Upgrade(noisyBody) : null;
			bundle.NoisyFingers = old.NoisyFingers is V39.FingerPoses noisyFingers ? FingerPoses.Upgrade(noisyFingers) : null;
			// Enumerable.Select throws ArgumentNullException on a null source, so the V39 bundle
			// must carry these three lists and HasCleanedBody.
			bundle.HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList();
			bundle.HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList();
			bundle.HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList();
			bundle.SmoothedHuman = old.SmoothedHuman is V39.HumanAnimation smoothedHuman ? HumanAnimation.Upgrade(smoothedHuman) : null;
			bundle.SmoothedFace = old.SmoothedFace is V39.FaceAnimation smoothedFace ? FaceAnimation.Upgrade(smoothedFace) : null;
			bundle.LipSync = old.LipSync is V39.LipSyncAnimation lipSync ? LipSyncAnimation.Upgrade(lipSync) : null;
			bundle.HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList();
			bundle.CleanBody = old.CleanBody is V39.HumanAnimation cleanBody ? HumanAnimation.Upgrade(cleanBody) : null;
			// The null-conditional skips Select, so a null FootContacts list stays null rather
			// than becoming an empty list.
			bundle.FootContacts = old.FootContacts?.Select(FootContact.Upgrade).ToList();
			return bundle;
		}
	}
}
