/*
 * Maintains a set of half-open integer ranges, each covering From up to but not including To, as a
 * list sorted by From with overlapping or touching ranges merged. The constructor and every add
 * path append to the list and then rerun Normalize, which restores that shape. Subtract instead
 * edits ranges in place by dropping, trimming or splitting them, which keeps the order without
 * re-merging. Contains and OverlapsAny scan the stored ranges one by one.
 */
using System.Collections.Generic;
using System;
using JetBrains.Annotations;
using Unity.Mathematics;


namespace Brilemex
{
    public sealed class IntervalSet2 : IIntervalSet
    {
        public IntervalSet2 () : this(new List<IndexRange>()) { }
        
        public IntervalSet2 ([NotNull] List<IndexRange> intervals)
        {
            // Copies the caller's list so the sort and merge in Normalize never reorder or shrink
            // it.
            _intervals=new List<IndexRange>(intervals);

            Normalize(_intervals);
        }
        
        [NotNull]
        private readonly List<IndexRange> _intervals;
        

        /// <summary>
        /// Counts stored ranges after merging, not integers, so [0,3) and [3,6) added together
        /// count as one range.
        /// </summary>
        public int Count => _intervals.Count;


        [NotNull]
        public IReadOnlyList<IndexRange> 
            Intervals => _intervals;

           public IndexRange this [int   i] => _intervals[ i ];


        public void AddInterval (IndexRange range)
        {
            _intervals.Add(range);

             Normalize(_intervals);
        }

        public void MergeFrom ([NotNull]
            IntervalSet2 other) =>
            AddIntervals(other
                .Intervals);

        public void AddIntervals ([NotNull]
            IReadOnlyList<IndexRange> ranges)
        {
            _intervals.AddRange(ranges);

            Normalize(_intervals);
        }

        public void Clear () => _intervals.Clear();

        public bool Contains (int  value)
        {
            foreach(IndexRange range in _intervals)
                if(value >= range.From && value < range.To)
                    return true;
                    
            return false;
        }

        public bool OverlapsAny(IndexRange range)
        {
            for(int i = 0; i < _intervals.Count; i++)
                if(_intervals[ i ].Covers(range))
                    return true;

            return false;
        }

        public void Subtract(IndexRange removed)
        {
            // Walking backwards means the removal, and the split's insertions at i and i + 1, only
            // shift entries already visited. For example, [0,10) minus [3,5) splits into [0,3) and
            // [5,10).
            for(int i = _intervals.Count - 1; i >= 0; i--)
            {
                if(_intervals[i].From >= removed.From && _intervals[i].To <= removed.To)
                {
                    _intervals.RemoveAt(i);
                    continue;
                }

                if (_intervals[ i ].From < removed.From && _intervals[ i ].To > removed.To)
                {
                    int from = _intervals[ i ].From;
                    int to = _intervals[ i ].To;
                    _intervals.RemoveAt( i );
                    _intervals.Insert(i, new IndexRange(from, removed.From));
                    _intervals.Insert(i + 1, new IndexRange(removed.To, to));
                    continue;
                }

                // Reached only when the range starts inside removed and ends beyond it, so its
                // start moves up to removed.To. For example, [4,9) minus [2,6) leaves [6,9).
                if (_intervals[ i ].From < removed.To && _intervals[ i ].To > removed.To)
                {
                    _intervals[ i ] = new IndexRange(removed.To, _intervals[i].To);
                    continue;
                }

                // Here the range starts before removed and ends inside it, so its end is cut to
                // removed.From. Ranges lying entirely outside removed match no branch and stay as
                // they are.
                if (_intervals[ i ].To > removed.From && _intervals[ i ].From < removed.From)
                    _intervals[ i ] = new IndexRange(_intervals[ i ].From, removed.From);
            }
        }
        
        private static void Normalize ([NotNull] List<IndexRange> ranges)
        {
            if(ranges.Count <= 1)
                return;

            // Sorting by From lets one forward pass do the merging, since any range that can join
            // the current one must come next.
            ranges.Sort((x, y) => x.From.CompareTo(y.From));

            int last = 0;

            // For example, [5,8), [0,3), [3,6) sorts to [0,3), [3,6), [5,8). Then 3 >= 3 merges to
            // [0,6), 6 >= 5 merges to [0,8), and the tail is cut, leaving one range. math.max
            // keeps [0,10) whole when it is followed by [2,4).
            for(int i = 1; i < ranges.Count; i++)
                if(ranges[ last ].To >= ranges[ i ].From)
                    ranges[ last ] = new IndexRange(ranges[ last ].From, math.max(ranges[ last ].To, ranges[ i ].To));

                else
                    ranges[ ++last ] = ranges[ i ];
            
            // Drops the slots after last, which hold entries already copied forward or absorbed by
            // merging.
            ranges.RemoveRange( last + 1, ranges.Count - last - 1);
        }
    }
}
