/*
 * Upgrades a V1 human animation to V2, copying Id and the Muscles array directly and converting
 * each of the five pose tracks through PoseAnimation.Upgrade.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V2 {
  public sealed class HumanAnimation {
    public int Id { get; set; }
    [NotNull] public AnimationCurve[] Muscles { get; set; }
    [NotNull] public PoseAnimation Body { get; set; }
    [NotNull] public PoseAnimation LeftFoot { get; set; }
    [NotNull] public PoseAnimation RightFoot { get; set; }
    [NotNull] public PoseAnimation LeftHand { get; set; }
    [NotNull] public PoseAnimation RightHand { get; set; }

    /// <summary>
    /// A null pose in the V1 record reaches PoseAnimation.Upgrade, which reads old.Position and so
    /// throws; all five poses must be present.
    /// </summary>
    [NotNull] public static HumanAnimation Upgrade([NotNull] V1.HumanAnimation old) {
      return new HumanAnimation
      {
        Id = old.Id,
        Muscles = old.Muscles,
        Body = PoseAnimation.Upgrade(old.Body),
        LeftFoot = PoseAnimation.Upgrade(old.LeftFoot),
        RightFoot = PoseAnimation.Upgrade(old.RightFoot),
        LeftHand = PoseAnimation.Upgrade(old.LeftHand),
        RightHand = PoseAnimation.Upgrade(old.RightHand),
      };
    }
  }
}
