/*
 * Holds V2 lip-sync blend-shape curves. It has no Upgrade, and Take.Upgrade and Clip.Upgrade set
 * their lip-sync members to null.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V2 {
  public class LipSyncAnimation {
    public int Id { get; set; }
    [NotNull] public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }
    public float Duration { get; set; }
  }
}
