/*
 * Carries motion data from V16 into V17 unchanged: Upgrade assigns the Values double array and the
 * three byte arrays straight across, without checking their lengths against each other.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V17
{
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade(
            [NotNull] V16.EstimatedMotion old
        ) => new EstimatedMotion
        {
            Values = old.Values,
            HasBody = old.HasBody,
            HasLeftHand = old.HasLeftHand,
            HasRightHand = old.HasRightHand,
        };
    }
}
