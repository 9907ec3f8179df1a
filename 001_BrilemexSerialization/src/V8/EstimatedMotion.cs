/*
 * Stores a flat double array of values plus three byte arrays named HasBody, HasLeftHand and
 * HasRightHand. Upgrade assigns all four arrays from the V7 object as they are, without checking
 * their lengths against one another.
 */
using UnityEngine;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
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
        public static EstimatedMotion Upgrade([NotNull] global::Brilemex.Serialization.V7.EstimatedMotion old) =>
            new EstimatedMotion
            {
                Values = old.Values,
                HasBody = old.HasBody,
                HasLeftHand = old.HasLeftHand,
                HasRightHand = old.HasRightHand
            };
    }
}
