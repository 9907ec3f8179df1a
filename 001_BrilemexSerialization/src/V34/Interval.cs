/*
 * A From and To pair upgraded field by field from V33, and From is not required to be at most To.
 */
using JetBrains.Annotations;

namespace Brilemex.Serialization.V34
{
  public sealed class Interval
  {
    public int From { get; set; }

    public int To { get; set; }

    [NotNull]
    public static Interval Upgrade([NotNull] V33.Interval old) => new Interval { From = old.From, To = old.To };
  }
}
