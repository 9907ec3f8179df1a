/*
 * Upgrades a V1 facial animation to V2, copying Id, BlendShapes and Duration and rebuilding
 * HeadTransform through PoseAnimation.Upgrade.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V2 {
  public sealed class FacialAnimation {
    public int Id { get; set; }
    [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }
    [NotNull] public PoseAnimation HeadTransform { get; set; }
    public float Duration { get; set; }

    /// <summary>
    /// Upgrade always leaves Muscles and Body null, so code that reads upgraded data must handle
    /// both being absent.
    /// </summary>
    [CanBeNull] public AnimationCurve[] Muscles { get; set; }
    [CanBeNull] public PoseAnimation Body { get; set; }

    [NotNull] public static FacialAnimation Upgrade([NotNull] V1.FacialAnimation old) {
      return new FacialAnimation
      {
        Id = old.Id,
        BlendShapes = old.BlendShapes,
        HeadTransform = PoseAnimation.Upgrade(old.HeadTransform),
        Duration = old.Duration,
        Muscles = null,
        Body = null
      };
    }
  }
}
