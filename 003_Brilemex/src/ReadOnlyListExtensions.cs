using System;
using System.Collections.Generic;

namespace Brilemex
{
    public static class ReadOnlyListExtensions
    {
	    /// <summary>
	    /// Searches an entire <see cref="T:System.Collections.Generic.IReadOnlyList`1"/> for
	    /// a value using the default <see cref="T:System.Collections.Generic.EqualityComparer`1"/>.
	    /// </summary>
	    /// <typeparam name="T">
	    /// The type of elements in the list.
	    /// </typeparam>
	    /// <param name="list">List to search for the given value.</param>
	    /// <param name="value">
	    /// The object to locate. The value can be null for reference types.
	    /// </param>
	    public static int IndexOf<T>(this IReadOnlyList<T> list, T value) => 
			IndexOfInRange(list, value, 0, list.Count);
	    
	    /// <summary>
	    /// Searches from startIndex through the end of the list, so startIndex may equal Count and
	    /// finds nothing.
	    /// </summary>
	    public static int IndexOfFrom<T>(this IReadOnlyList<T> list, T value, int startIndex) => 
		    IndexOfInRange(list, value, startIndex, list.Count - startIndex);
	    
	    public static int IndexOfInRange<T>(this IReadOnlyList<T> list, T value, int startIndex, int count) 
	    {
		    switch (list)
		    {
			    // Arrays use Array.IndexOf directly; other lists fall back to a manual scan with
			    // the default comparer.
			    case T[] array: return Array.IndexOf(array, value, startIndex, count);
			    default:
			    {
				    for (int index = startIndex; index < startIndex + count; index++)
				    {
					    if (EqualityComparer<T>.Default.Equals(list[index], value))
						    return index;
				    }
				    // Returns -1 when the value is not within the range, matching Array.IndexOf.
				    return -1;
		    	}
		    }
	    }
    }
}
