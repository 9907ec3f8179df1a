/*
 * An integer range from From to To; Upgrade copies both ints without checking their order.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex.Serialization.V41
{
    public sealed class Interval
    {
        public int From { get; set; }

        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] V40.Interval old) =>
            new Interval() { From = old.From, To = old.To };
    }
}
