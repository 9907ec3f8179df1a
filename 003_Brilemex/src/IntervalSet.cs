/*
 * Keeps a set of integer ranges in a list that Compact sorts by start and merges wherever ranges
 * overlap or touch, so every constructor, Add and AddRange leaves it sorted and disjoint. Queries
 * scan that list in order, Subtract cuts ranges out in place, and conversion to and from the
 * serialization Interval type goes through IndexRange.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace Brilemex;

public sealed class IntervalSet : IIntervalSet
{
	/// <summary>
	/// Holds the ranges; after a constructor, Add or AddRange it is sorted by From, with no two
	/// entries overlapping or touching.
	/// </summary>
	[NotNull]
	private readonly TrackedList2<IndexRange> ChangeList;

	public IntervalSet()
		: this(new TrackedList2<IndexRange>()) { }

	public IntervalSet([NotNull] TrackedList2<IndexRange> intervals)
	{
		ChangeList = new TrackedList2<IndexRange>(intervals);
		Compact(ChangeList);
	}

	public int SegmentCount => ChangeList.Count;

	[NotNull]
	public System.Collections.Generic.IReadOnlyList<IndexRange> Segments => ChangeList;

	int IIntervalSet.Count => SegmentCount;

	System.Collections.Generic.IReadOnlyList<IndexRange> IIntervalSet.Intervals => Segments;

	// End of the last interval
	public int MaxEnd => Segments.Count == 0
		? 0
		: Segments.Max(i => i.To);

	public IndexRange this[int i] => ChangeList[i];

	[NotNull]
	public static IntervalSet FromIntervals(System.Collections.Generic.List<global::Brilemex.Serialization.Interval> a)
	{
		return new IntervalSet(EnumerableExtensions.WrapSequence<IndexRange>(a.Select(IndexRange.FromInterval)));
	}

	public void Add(IndexRange interval)
	{
		ChangeList.Add(interval);
		Compact(ChangeList);
	}

	public void AddSegmentsFrom([NotNull] IntervalSet list)
	{
		AddRange(list.Segments);
	}

	public void AddRange([NotNull] System.Collections.Generic.IReadOnlyList<IndexRange> intervals)
	{
		ChangeList.AddRange(intervals);
		Compact(ChangeList);
	}

	public void ClearSegments()
	{
		ChangeList.Clear();
	}

	public bool Contains(int frame)
	{
		foreach (IndexRange interval in ChangeList)
		{
			// Ranges are half-open: for [2,5) frames 2, 3 and 4 match, but frame 5 does not.
			if (frame >= interval.From && frame < interval.To)
			{
				return true;
			}
		}

		return false;
	}

	public bool Overlaps(IndexRange interval)
	{
		for (var i = 0; i < ChangeList.Count; i++)
		{
			if (ChangeList[i].Covers(interval))
			{
				return true;
			}
		}

		return false;
	}

	public void Subtract(IndexRange range)
	{
		// Walking from the end means removals and inserts at index only shift entries already
		// visited, so no range is skipped or processed twice.
		for (var index = ChangeList.Count - 1; index >= 0; index--)
		{
			var interval = ChangeList[index];

			// Fully covered by the range: drop it
			if (interval.From >= range.From && interval.To <= range.To)
			{
				ChangeList.RemoveAt(index);
				continue;
			}

			// Range lies inside: split in two
			if (interval.From < range.From && interval.To > range.To)
			{
				ChangeList.RemoveAt(index);
				// Example: [0,10) minus [3,5) becomes [0,3) at index and [5,10) at index+1, which
				// keeps the list sorted.
				ChangeList.Insert(index, new IndexRange(interval.From, range.From));
				ChangeList.Insert(index + 1, new IndexRange(range.To, interval.To));
				continue;
			}

			// Range covers the start: keep the tail
			if (interval.From < range.To && interval.To > range.To)
			{
				ChangeList[index] = new IndexRange(range.To, interval.To);
				continue;
			}

			// Range covers the end: keep the head
			if (interval.To > range.From && interval.From < range.From)
			{
				ChangeList[index] = new IndexRange(interval.From, range.From);
			}
		}
	}

	[NotNull]
	public System.Collections.Generic.List<global::Brilemex.Serialization.Interval> ToIntervals()
	{
		return ChangeList.Select(i => i.ToInterval()).ToList();
	}

	private static void Compact([NotNull] TrackedList2<IndexRange> list)
	{
		if (list.Count <= 1) {
			return;
		}
		// Example: [5,8),[0,3),[2,4) sorts to [0,3),[2,4),[5,8); 3>=2 merges the first two into
		// [0,4), then 4<5 moves [5,8) into slot 1.
		list.Sort((x, y) => x.From.CompareTo(y.From));
		int last = 0;
		for (int next = 1; next < list.Count; next++) {
			// Uses >= so ranges that only touch, like [0,3) and [3,6), merge into [0,6).
			if (list[last].To >= list[next].From) {
				list[last] = new IndexRange(list[last].From, Math.Max(list[last].To, list[next].To));
			} else {
				last++;
				list[last] = list[next];
			}
		}
		// Drops the entries past slot last, which are leftovers from merging in place.
		list.RemoveRange(last + 1, list.Count - last - 1);
	}
}
