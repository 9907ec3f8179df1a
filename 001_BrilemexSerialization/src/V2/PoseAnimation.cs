/*
 * Upgrades a V1 pose animation by assigning its Position and Rotation curve arrays to the V2
 * object directly, without building new arrays or curves.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V2 {
  public sealed class PoseAnimation {
    [NotNull] public AnimationCurve[] Position { get; set; }
    [NotNull] public AnimationCurve[] Rotation { get; set; }

    [NotNull] public static PoseAnimation Upgrade([NotNull] V1.PoseAnimation old) {
      return new PoseAnimation
      {
        Position = old.Position,
        Rotation = old.Rotation
      };
    }
  }
}
