/*
 * Holds estimated motion as an array of double values plus byte arrays for body, left hand and
 * right hand. Upgrade assigns all four V30 arrays directly, without rebuilding or checking their
 * lengths.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V31
{
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }

        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V30.EstimatedMotion old)
        {
            return new EstimatedMotion()
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
        }
    }
}
