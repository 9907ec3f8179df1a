/*
 * Holds an integer From and To pair. Upgrade copies both from the V38 pair without checking that
 * From is not above To.
 */
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V39
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] global::Brilemex.Serialization.V38.Interval old) =>
            new Interval { From = old.From, To = old.To };
    }
}
