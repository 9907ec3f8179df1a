/*
 * Holds the per-take animation data of the newer schema and builds it from the older schema's
 * bundle. Upgrade creates an empty bundle and fills each member from the matching old member.
 * Nested objects go through their own Upgrade methods, and interval lists are rebuilt element by
 * element. Optional members stay null when the old value is null. The four interval lists must be
 * non-null in the old bundle.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class AnimationBundle
    {
        [CanBeNull]
        public AudioClipAnimation Audio { get; set; }

        [CanBeNull]
        public HumanAnimation CleanBody { get; set; }

        [CanBeNull]
        public List<FootContact> FootContacts { get; set; }

        [NotNull]
        public List<Interval> HasCleanedBody { get; set; }

        [NotNull]
        public List<Interval> HasSmoothedBody { get; set; }

        [NotNull]
        public List<Interval> HasSmoothedFace { get; set; }

        [NotNull]
        public List<Interval> HasSmoothedFingers { get; set; }

        public bool HasWristTracking { get; set; }

        [CanBeNull]
        public LipSyncAnimation LipSync { get; set; }

        [CanBeNull]
        public BodyPoses NoisyBody { get; set; }

        [CanBeNull]
        public FingerPoses NoisyFingers { get; set; }

        [CanBeNull]
        public FaceAnimation SmoothedFace { get; set; }

        [CanBeNull]
        public HumanAnimation SmoothedHuman { get; set; }

        [CanBeNull]
        public VideoAnimation Video { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V40.AnimationBundle old)
        {
            var x = new AnimationBundle();

            // `is var` always matches, so each of these lines reduces to a null check: a null old
            // member gives null, and anything else is converted by that type's Upgrade.
            x.Video = old.Video is var v ? v == null ? null : VideoAnimation.Upgrade(v) : null;
            x.Audio = old.Audio is var ac ? ac == null ? null : AudioClipAnimation.Upgrade(ac) : null;
            x.NoisyBody = old.NoisyBody is var nb ? nb == null ? null : BodyPoses.Upgrade(nb) : null;
            x.NoisyFingers = old.NoisyFingers is var nf ? nf == null ? null : FingerPoses.Upgrade(nf) : null;
            // Not read from the old bundle: every upgraded bundle gets false here.
            x.HasWristTracking = false;
            // Select over a null list throws ArgumentNullException, so these three and
            // HasCleanedBody need a non-null old list. Each gets a new list of new Interval
            // objects, and an empty list stays empty.
            x.HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList();
            x.HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList();
            x.HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList();
            x.SmoothedHuman = old.SmoothedHuman is var sh ? sh == null ? null : HumanAnimation.Upgrade(sh) : null;
            x.SmoothedFace = old.SmoothedFace is var sf ? sf == null ? null : FaceAnimation.Upgrade(sf) : null;
            x.LipSync = old.LipSync is var ls ? ls == null ? null : LipSyncAnimation.Upgrade(ls) : null;
            x.HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList();
            x.CleanBody = old.CleanBody is var cb ? cb == null ? null : HumanAnimation.Upgrade(cb) : null;
            // A null foot-contact list stays null. Otherwise each entry is copied, in order, into
            // a new list, and an empty list stays empty rather than becoming null.
            x.FootContacts = old.FootContacts is var fc ? fc == null ? null :
                fc.Select(FootContact.Upgrade).ToList() : null;

            return x;
        }
    }
}
