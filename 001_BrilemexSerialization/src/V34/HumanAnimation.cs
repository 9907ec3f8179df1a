/*
 * Holds a body animation as muscle curves plus pose tracks for the body, both feet and both hands.
 * Upgrade moves each of the five pose tracks through PoseAnimation.Upgrade.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34
{
  public sealed class HumanAnimation
  {
    public int Id { get; set; }

    /// <summary>
    /// Upgrade passes the muscle curves over as they are, without checking their count or order.
    /// </summary>
    [NotNull]
    public AnimationCurve[] Muscles { get; set; }

    [NotNull]
    public PoseAnimation Body { get; set; }

    [NotNull]
    public PoseAnimation LeftFoot { get; set; }

    [NotNull]
    public PoseAnimation RightFoot { get; set; }

    [NotNull]
    public PoseAnimation LeftHand { get; set; }

    [NotNull]
    public PoseAnimation RightHand { get; set; }

    [NotNull]
    public static HumanAnimation Upgrade([NotNull] V33.HumanAnimation old)
      => new HumanAnimation {
        Id = old.Id,
        Muscles = old.Muscles,
        Body = PoseAnimation.Upgrade(old.Body),
        LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
        RightFoot = PoseAnimation.Upgrade(old.RightFoot),
        LeftHand = PoseAnimation.Upgrade(old.LeftHand),
        RightHand = PoseAnimation.Upgrade(old.RightHand) };
  }
}
