/*
 * Stores lip-sync blend shapes as named curves under an id. Upgrade hands over the V33 list
 * directly without converting its entries.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V34
{
  public sealed class LipSyncAnimation
  {
    public int Id { get; set; }

    [NotNull]
    public List<(string name, AnimationCurve curve)> BlendShapes { get; set; }

    [NotNull]
    public static LipSyncAnimation Upgrade([NotNull] V33.LipSyncAnimation old)
      => new LipSyncAnimation { Id = old.Id, BlendShapes = old.BlendShapes };
  }
}
