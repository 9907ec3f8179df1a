/*
 * Holds the V43 frame rate as a decimal and copies it directly from the V42 value, with no
 * conversion.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V43
{
    public sealed class FrameRate
    {
        public decimal Rate { get; set; }

        [NotNull]
        public static FrameRate Upgrade(V42.FrameRate old)
        {
            return new FrameRate
            {
                Rate = old.Rate
            };
        }
    }
}
