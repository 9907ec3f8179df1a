/*
 * Keeps foot contact samples for the left and the right foot. Upgrade converts each side element
 * by element into a new list, keeping order, and throws if either old list is null.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V46
{
public sealed class FootContactAnimation
{
    [NotNull] public List<FootContact>       Left          { get; set; }
    [NotNull] public List<FootContact>       Right         { get; set; }

    [NotNull]
    public static FootContactAnimation Upgrade([NotNull] V45.FootContactAnimation old) =>
        new FootContactAnimation
        {
            Left  = old.Left .Select(FootContact.Upgrade).ToList(),
            Right = old.Right.Select(FootContact.Upgrade).ToList()
        };
}
}
