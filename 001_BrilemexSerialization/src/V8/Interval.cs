using System;
using JetBrains.Annotations;

namespace Brilemex.Serialization.V8
{
    /// <summary>
    /// Represents a recoded Range, to know when where and how something happened 
    /// </summary>
    public sealed class Interval
    {
        /// <summary>
        /// Start and End are copied as they are. Nothing here checks that Start is not after End.
        /// </summary>
        public float Start { get; set; }
        public float End { get; set; }

        [NotNull]
        public static Interval Upgrade([NotNull] global::Brilemex.Serialization.V7.Interval old) => new Interval
        {
            Start = old.Start,
            End = old.End
        };
    }
}
