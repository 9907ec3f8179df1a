/*
 * Upgrades a V1 transform animation to V2, keeping the Id and rebuilding the pose through
 * PoseAnimation.Upgrade, which passes the curve arrays through unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V2 {
  public sealed class TransformAnimation {
    public int Id { get; set; }
    [NotNull] public PoseAnimation PoseAnimation { get; set; }
    
    [NotNull] public static TransformAnimation Upgrade([NotNull] V1.TransformAnimation old) {
      return new TransformAnimation
      {
        Id = old.Id,
        PoseAnimation = V2.PoseAnimation.Upgrade(old.PoseAnimation)
      };
    }
  }
}
