/*
 * Holds estimated motion as a flat array of doubles plus three byte arrays of per-part flags.
 * Converting a V14 instance passes all four arrays through unchanged, and nothing checks that
 * their lengths agree.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V15
{
    public sealed class EstimatedMotion
    {
        [NotNull]
        public double[] Values { get; set; }
        [NotNull]
        public byte[] HasBody { get; set; }
        [NotNull]
        public byte[] HasLeftHand { get; set; }
        [NotNull]
        public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V14.EstimatedMotion old)
        {
            return new EstimatedMotion
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
        }
    }
}
