/*
 * Version-20 foot-sliding removal settings; Upgrade copies the threshold and offset unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V20 {
  public sealed class RemoveFootSlidingFilter {
    public float Threshold { get; set; }
    public float Offset { get; set; }

    [NotNull]
    public static RemoveFootSlidingFilter Upgrade([NotNull] V19.RemoveFootSlidingFilter old) {
      return new RemoveFootSlidingFilter { Threshold = old.Threshold, Offset = old.Offset };
    }
  }
}
