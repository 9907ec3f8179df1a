/*
 * A set of IndexRange intervals with its count and an integer membership test.
 */
using System.Collections.Generic;

namespace Brilemex
{
    public interface IIntervalSet
    {
        int Count { get; }
        IReadOnlyList<IndexRange> Intervals { get; }

        bool Contains(int time);
    }
}
