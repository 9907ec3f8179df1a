using System.Collections.Generic;

namespace Brilemex
{
	/// <summary> Defines additional methods for objects that implement the <see cref="IList{TValue}"/> interface. </summary>
	public static class ListExtensions
	{

		/// <summary> Adds the specified <paramref name="item"/> to the <see cref="IList{TValue}"/> if the list does not already contain it. </summary>
		/// <typeparam name="TValue"> The type of value within the <see cref="IList{TValue}"/>. </typeparam>
		/// <param name="list"> The list to which the item should be added. </param>
		/// <param name="item"> The item to add to the list. </param>
		public static void AddUnique<TValue>(this IList<TValue> list, TValue item) {
			if (list == null) return;

			if (list.Contains(item))
				return;
			
			list.Add(item);
		}

		/// <summary>
		/// Moves an item in the list from one index to another.
		/// </summary>
		/// <params name="list">The list in which the item will be moved.</params>
		/// <params name="sourceIndex">Index within the list of the item that will be moved.</params>
		/// <params name="destinationIndex">Index within the list to move the item to.</params>
		/// <typeparam name="T">The type of each element in the list.</typeparam>
		public static bool MoveElement<T>(this IList<T> list, int sourceIndex, int destinationIndex)
		{
			var count = list.Count;

			// Returns false without touching the list when nothing moves or either index is out of
			// range.
			if (sourceIndex == destinationIndex) return false;
			if (sourceIndex < 0 || sourceIndex >= count) return false;
			if (destinationIndex < 0 || destinationIndex >= count) return false;

			var item = list[sourceIndex];
			// Elements between the two indices shift one place toward the source, e.g. moving
			// index 1 to 3 in [a,b,c,d] gives [a,c,d,b].
			var step = destinationIndex > sourceIndex ? 1 : -1;
			
			for (var i = sourceIndex; i != destinationIndex; i +=  step)
				list[i] = list[i + step];

			// The saved item fills the slot vacated by the shift.
			list[destinationIndex] = item;

			return true;
		}

		/// <summary>
		/// Moves an specified item in the list to a target index.
		/// </summary>
		/// <params name="list">The list in which the item will be moved.</params>
		/// <params name="item">The item to move within the list.</params>
		/// <params name="destinationIndex">Index within the list to move the item to.</params>
		/// <typeparam name="T">The type of each element in the list.</typeparam>
		public static bool MoveItemToIndex<T>(this IList<T> list, T item, int destinationIndex) {
			// A null item is rejected; an item not in the list yields index -1, which MoveElement
			// refuses.
			if (item == null) return false;
			
			return list.MoveElement(list.IndexOf(item), destinationIndex);
		}
	}
}
