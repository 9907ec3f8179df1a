/*
 * Holds a threshold and an offset for foot sliding removal; upgrading from V17 copies both floats
 * unchanged.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V18;

public sealed class RemoveFootSlidingFilter
{
    public float Threshold { set; get; }
    public float Offset { set; get; }

    [NotNull]
    public static RemoveFootSlidingFilter Upgrade([NotNull] V17.RemoveFootSlidingFilter old) =>
        new()
        {
            Threshold = old.Threshold,
            Offset = old.Offset
        };
}
