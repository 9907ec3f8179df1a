/*
 * Holds estimated motion as a flat array of doubles plus three byte arrays for body, left hand and
 * right hand, and upgrades from V21 by assigning all four arrays straight across.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V22
{
    public sealed class EstimatedMotion
    {
        [NotNull] public double[] Values { get; set; }

        /// <summary>
        /// Upgrade checks none of these arrays against the length of Values.
        /// </summary>
        [NotNull] public byte[] HasBody { get; set; }
        [NotNull] public byte[] HasLeftHand { get; set; }
        [NotNull] public byte[] HasRightHand { get; set; }

        [NotNull]
        public static EstimatedMotion Upgrade([NotNull] V21.EstimatedMotion old) => new EstimatedMotion
        {
            Values = old.Values,
            HasBody = old.HasBody,
            HasLeftHand = old.HasLeftHand,
            HasRightHand = old.HasRightHand
        };
    }
}
