/*
 * A From and To pair of ints, used for Take.HumanMotionFromMocap and copied field for field from
 * V30.
 */
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace Brilemex.Serialization.V31
{
    public sealed class Interval
    {
        public int From { get; set; }
        public int To { get; set; }
        
        [NotNull]
        public static Interval Upgrade([NotNull] V30.Interval old)
        {
            return new Interval
            {
                From = old.From,
                To = old.To,
            };
        }
    }
}
