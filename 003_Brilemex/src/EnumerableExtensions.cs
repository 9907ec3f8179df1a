/*
 * Builds a TrackedDictionary from a sequence using key and element selectors, and wraps a sequence
 * in a TrackedList2.
 */
using System;
using System.Collections.Generic;

namespace Brilemex
{
    public static class EnumerableExtensions
    {
        public static TrackedDictionary<TKey, TElement> ToElementDictionary<TSource, TKey, TElement>(
            this IEnumerable<TSource> source, Func<TSource, TKey> keySelector,
            Func<TSource, TElement> elementSelector) => 
            source.ToElementDictionaryWithComparer(keySelector, elementSelector, null);

        public static TrackedDictionary<TKey, TElement> ToElementDictionaryWithComparer<TSource, TKey, TElement>(
            this IEnumerable<TSource> source, Func<TSource, TKey> keySelector,
            Func<TSource, TElement> elementSelector, IEqualityComparer<TKey>? comparer)
        {
            // The comparer is passed straight to the dictionary, and ToElementDictionary passes
            // null.
            var grouping = new TrackedDictionary<TKey, TElement>(comparer);
            foreach (TSource element in source)
            {
                // Both selectors run once per element, key selector first, and elements are added
                // in source order through the dictionary's own Add.
                grouping.Add(keySelector(element), elementSelector(element));
            }
            return grouping;
        }

        public static TrackedList2<TResult> WrapSequence<TResult>(this IEnumerable<TResult> value) => new TrackedList2<TResult>(value);
    }
}
