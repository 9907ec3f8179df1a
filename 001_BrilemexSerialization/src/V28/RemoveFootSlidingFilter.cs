/*
 * Holds the Threshold and Offset settings of the foot-sliding filter; Upgrade copies both floats
 * from the V27 filter unchanged.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V28
{
    public sealed class RemoveFootSlidingFilter
    {
        public float Threshold { get; set; }

        public float Offset { get; set; }

        [NotNull]
        public static RemoveFootSlidingFilter Upgrade([NotNull] V27.RemoveFootSlidingFilter old)
        {
            return new RemoveFootSlidingFilter
            {
                Threshold = old.Threshold,
                Offset = old.Offset
            };
        }
    }
}
