/*
 * Holds a decimal rate; Upgrade copies it from the old frame rate's Rate.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V42
{
    public sealed class FrameRate
    {
        public decimal Rate { get; set; }

        [NotNull]
        public static FrameRate Upgrade(V41.FrameRate old) => new FrameRate { Rate = old.Rate };
    }
}
