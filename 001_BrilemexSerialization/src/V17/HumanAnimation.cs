/*
 * Holds one V17 body animation as an array of muscle curves plus pose tracks for the body, both
 * feet and both hands. Upgrade converts each of the five pose tracks with PoseAnimation.Upgrade.
 * It takes the muscle curve array from V16 directly, so the array keeps the length and order V16
 * stored.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V17;

public sealed class HumanAnimation
{
    public int Id { set; get; }
    [NotNull] public AnimationCurve[] Muscles { set; get; }
    [NotNull] public PoseAnimation Body { set; get; }
    [NotNull] public PoseAnimation LeftFoot { set; get; }
    [NotNull] public PoseAnimation RightFoot { set; get; }
    [NotNull] public PoseAnimation LeftHand { set; get; }
    [NotNull] public PoseAnimation RightHand { set; get; }

    [NotNull]
    public static HumanAnimation Upgrade([NotNull] V16.HumanAnimation old) => new()
    {
        Id = old.Id,
        Muscles = old.Muscles,
        Body = PoseAnimation.Upgrade(old.Body),
        LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
        RightFoot = PoseAnimation.Upgrade(old.RightFoot),
        LeftHand = PoseAnimation.Upgrade(old.LeftHand),
        RightHand = PoseAnimation.Upgrade(old.RightHand)
    };
}
