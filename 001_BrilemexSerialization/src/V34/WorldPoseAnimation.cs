/*
 * Groups position animations under one id. Upgrade converts each V33 position animation and
 * collects the results into a new array of the same length and order.
 */
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class WorldPoseAnimation
  {
    public int Id { get; set; }

    [NotNull]
    public PositionAnimation[] PositionAnimations { get; set; }

    [NotNull]
    public static WorldPoseAnimation Upgrade([NotNull] V33.WorldPoseAnimation old)
      => new WorldPoseAnimation {
        Id = old.Id,
        PositionAnimations = old.PositionAnimations.Select(PositionAnimation.Upgrade).ToArray() };
  }
}
