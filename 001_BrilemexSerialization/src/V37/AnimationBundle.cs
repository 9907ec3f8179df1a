/*
 * Builds the V37 animation bundle from its V36 counterpart, one member at a time. Members that may
 * be null are upgraded only when present and otherwise stay null. The interval lists are expected
 * to exist, and each is rebuilt into a new list through Interval.Upgrade. Nested types such as
 * VideoAnimation, FaceAnimation and LipSyncAnimation each supply their own static Upgrade, so the
 * conversion walks the whole object graph downward.
 */
namespace Brilemex.Serialization.V37
{
    #pragma warning disable 0649

    using System.Collections.Generic;
    using System.Linq;
    using JetBrains.Annotations;

    public sealed class AnimationBundle
    {
        [CanBeNull] public VideoAnimation Video { get; set; }
        [CanBeNull] public AudioClipAnimation Audio { get; set; }
        [CanBeNull] public BodyPoses NoisyBody { get; set; }
        [CanBeNull] public FingerPoses NoisyFingers { get; set; }
        [NotNull] public List<Interval> HasSmoothedBody { get; set; }
        [NotNull] public List<Interval> HasSmoothedFingers { get; set; }
        [NotNull] public List<Interval> HasSmoothedFace { get; set; }
        [CanBeNull] public HumanAnimation SmoothedHuman { get; set; }
        [CanBeNull] public FaceAnimation SmoothedFace { get; set; }
        [CanBeNull] public LipSyncAnimation LipSync { get; set; }
        [NotNull] public List<Interval> HasCleanedBody { get; set; }
        [CanBeNull] public HumanAnimation CleanBody { get; set; }
        [CanBeNull] public List<FootContact> FootContacts { get; set; }

        [NotNull]
        public static AnimationBundle Upgrade([NotNull] V36.AnimationBundle old)
        {
            var x = new AnimationBundle();

            // Each nullable member uses the same guard: a null V36 value maps straight to null and
            // is never handed to an Upgrade method that reads its argument.
            x.Video = old.Video is null ? null : VideoAnimation.Upgrade(old.Video);
            x.Audio = old.Audio is null ? null : AudioClipAnimation.Upgrade(old.Audio);
            x.NoisyBody = old.NoisyBody is null ? null : BodyPoses.Upgrade(old.NoisyBody);
            x.NoisyFingers = old.NoisyFingers is null ? null : FingerPoses.Upgrade(old.NoisyFingers);
            // These interval lists are not null-checked, so a null V36 list makes Select throw
            // ArgumentNullException and fails the whole upgrade.
            x.HasSmoothedBody = old.HasSmoothedBody.Select(Interval.Upgrade).ToList();
            x.HasSmoothedFingers = old.HasSmoothedFingers.Select(Interval.Upgrade).ToList();
            x.HasSmoothedFace = old.HasSmoothedFace.Select(Interval.Upgrade).ToList();
            x.SmoothedHuman = old.SmoothedHuman is null ? null : HumanAnimation.Upgrade(old.SmoothedHuman);
            // FaceAnimation.Upgrade keeps only the non-viseme blend shapes and
            // LipSyncAnimation.Upgrade keeps only the viseme ones, each from its own V36 source.
            x.SmoothedFace = old.SmoothedFace is null ? null : FaceAnimation.Upgrade(old.SmoothedFace);
            x.LipSync = old.LipSync is null ? null : LipSyncAnimation.Upgrade(old.LipSync);
            x.HasCleanedBody = old.HasCleanedBody.Select(Interval.Upgrade).ToList();
            x.CleanBody = old.CleanBody is null ? null : HumanAnimation.Upgrade(old.CleanBody);
            // Unlike the interval lists, FootContacts is optional: the null-conditional operator
            // leaves it null when the V36 list is null, rather than producing an empty list.
            x.FootContacts = old.FootContacts?.Select(FootContact.Upgrade).ToList();

            return x;
        }
    }
}
