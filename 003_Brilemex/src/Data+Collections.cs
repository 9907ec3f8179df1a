/*
 * Provides three collections (a fixed-length list, a growable list and a dictionary) that keep
 * each element inside a StateCell and read and write elements through that cell's Value. The two
 * growable collections also keep their element count in a separate StateCell<int>, so each method
 * that changes size must update both the backing store and that count cell, and Count reads the
 * cell rather than the backing store. The lists hand out struct enumerators that index back into
 * the list on every step. The dictionary wraps the backing Dictionary's enumerator and unwraps
 * each cell as it goes. Members that would change size throw NotSupportedException on FixedList
 * and on the dictionary's value view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brilemex
{
    /// <summary>
    /// The length is set once by the constructor. IsReadOnly reports true and every size-changing
    /// member throws, but elements can still be overwritten through the indexer.
    /// </summary>
    public sealed class FixedList<T> : IReadOnlyList<T>, IList<T>
    {
        /// <summary>
        /// One cell per slot. Count is this array's length, so it never changes after construction.
        /// </summary>
        private readonly StateCell<T>[] items;

        public int Count => items.Length;

        public bool IsReadOnly => true;

        /// <summary>
        /// Creates count cells with StateCell's parameterless constructor. A negative count makes
        /// the array allocation throw.
        /// </summary>
        public FixedList(int count)
        {
            items = new StateCell<T>[count];
            for (int i = 0; i < count; i++)
            {
                items[i] = new StateCell<T>();
            }
        }

        /// <summary>
        /// Each value is wrapped in a fresh cell, so later writes to this list do not reach the
        /// source sequence.
        /// </summary>
        public FixedList(IEnumerable<T> items)
        {
            this.items = items.Select(i => new StateCell<T>(i)).ToArray();
        }

        /// <summary>
        /// Unlike the value constructor, this keeps the caller's cells themselves. ToArray copies
        /// only the references, so a write through either side shows up in the other.
        /// </summary>
        public FixedList(IEnumerable<StateCell<T>> items)
        {
            this.items = items.ToArray();
        }

        public bool Contains(T item)
        {
            return IndexOf(item) != -1;
        }

        /// <summary>
        /// There is no up-front bounds check. If the target array is too short, the copy throws
        /// partway and the elements already written stay in the array.
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            for (var i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        /// <summary>
        /// Uses the default equality comparer on each cell's Value and returns the first match. For
        /// example, in [4, 9, 9], IndexOf(9) is 1.
        /// </summary>
        public int IndexOf(T item)
        {
            for (var i = 0; i < items.Length; i++)
            {
                if (EqualityComparer<T>.Default.Equals(items[i].Value, item))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Array.Find yields null when no cell matches, and that falls through to default. As a
        /// result, a matching element whose value is itself default cannot be told apart from no
        /// match.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            return Array.Find(items, i => match(i.Value)) is { } cell ? cell.Value : default!;
        }

        public bool Exists(Predicate<T> match)
        {
            return FindIndex(match) != -1;
        }

        public int FindIndex(Predicate<T> match)
        {
            return Array.FindIndex(items, i => match(i.Value));
        }

        /// <summary>
        /// The setter writes into the existing cell instead of replacing it, so anyone holding that
        /// cell sees the new value.
        /// </summary>
        public T this[int index]
        {
            get => items[index].Value;
            set => items[index].Value = value;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Returning the struct type lets foreach run without boxing. The two interface versions
        /// above box it.
        /// </summary>
        public FixedListEnumerator GetEnumerator()
        {
            return new FixedListEnumerator(this);
        }

        /// <summary>
        /// This and the following four mutators always throw, because the array length is fixed.
        /// </summary>
        public void Add(T item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }


        public bool Remove(T item)
        {
            throw new NotSupportedException();
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Holds only the list and a position, and reads through the indexer. Writes made during a
        /// foreach are therefore seen by later steps, and no modification check is made.
        /// </summary>
        public struct FixedListEnumerator : IEnumerator<T>
        {
            private readonly FixedList<T> array;

            private int index;

            object IEnumerator.Current => array[index];

            public T Current => array[index];

            public FixedListEnumerator(FixedList<T> array)
            {
                this.array = array;
                this.index = -1;
            }


            /// <summary>
            /// The index starts at -1, so the first call moves to 0. For a list of 3, calls return
            /// true, true, true, then false when index reaches 3.
            /// </summary>
            public bool MoveNext()
            {
                return ++index < array.Count;
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>
    /// A growable list of cells whose Count comes from its own count cell. Each add or remove path
    /// below updates that cell by exactly the number of items added or removed.
    /// </summary>
    public sealed class TrackedList2<T> : IReadOnlyList<T>, IList<T>
    {
        /// <summary>
        /// The capacity constructor replaces this instance. The other constructors fill this one.
        /// </summary>
        private readonly List<StateCell<T>> items = new List<StateCell<T>>();
        private readonly StateCell<int> count = new StateCell<int>(0, name: "RefList.Count");

        public TrackedList2(int capacity)
        {
            items = new List<StateCell<T>>(capacity);
        }

        public TrackedList2(IEnumerable<T> items)
        {
            // Each value gets a new cell named after the value's text. count is then set once from
            // the final number of items.
            this.items.AddRange(items.Select(i => new StateCell<T>(i, name: $"RefList[{i}]")));
            count.Value = this.items.Count;
        }

        public TrackedList2(IEnumerable<StateCell<T>> items)
        {
            // Copies only each source cell's Value into a new cell, so this list does not share
            // cells with the caller, unlike FixedList.
            this.items.AddRange(items.Select(i => new StateCell<T>(i.Value, name: $"RefList[{i}]")));
            count.Value = this.items.Count;
        }

        public TrackedList2()
        {
        }

        public int Count => count.Value;

        public T this[int i]
        {
            get => items[i].Value;
            set => items[i].Value = value;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => GetEnumerator();

        public TrackedListEnumerator GetEnumerator()
        {
            return new TrackedListEnumerator(this);
        }

        public bool Contains(T item)
        {
            return IndexOf(item) != -1;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (var i = 0; i < Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public bool IsReadOnly => false;

        /// <summary>
        /// Appends a new cell and increments the count. Add, Insert, RemoveAt and RemoveRange each
        /// change the count by exactly the amount the backing list changed.
        /// </summary>
        public void Add(T item)
        {
            items.Add(new StateCell<T>(item));
            count.Value += 1;
        }

        /// <summary>
        /// Tallies the additions locally and writes the count cell once at the end. If the sequence
        /// throws midway, the items already added stay in the list but the count is not raised for
        /// them.
        /// </summary>
        public void AddRange(IEnumerable<T> enumerable)
        {
            var added = 0;
            foreach (var item in enumerable)
            {
                items.Add(new StateCell<T>(item));
                added += 1;
            }

            count.Value += added;
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty list. The first element seeds max and is
        /// then compared with itself, which changes nothing.
        /// </summary>
        public TOut Max<TOut>(Func<T, TOut> transformation)
        {
            if (Count == 0)
            {
                throw new InvalidOperationException();
            }

            var comparer = Comparer<TOut>.Default;
            var max = transformation(items[0].Value);
            foreach (var item in items)
            {
                var value = transformation(item.Value);
                // The comparison is strict, so among equal maxima the first one found wins. For
                // example, with transformed values 3, 7, 7, the 7 from index 1 is kept.
                if (comparer.Compare(value, max) > 0)
                {
                    max = value;
                }
            }

            return max;
        }

        public void Clear()
        {
            items.Clear();
            count.Value = 0;
        }


        /// <summary>
        /// Removes only the first equal element, located by IndexOf. RemoveAt then keeps the count
        /// in step.
        /// </summary>
        public bool Remove(T item)
        {
            var index = IndexOf(item);

            if (index < 0)
            {
                return false;
            }

            RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Loops up to Count, the value held in the count cell, rather than items.Count.
        /// </summary>
        public int IndexOf(T item)
        {
            for (var i = 0; i < Count; i++)
            {
                if (EqualityComparer<T>.Default.Equals(items[i].Value, item))
                {
                    return i;
                }
            }

            return -1;
        }

        public void Insert(int index, T item)
        {
            items.Insert(index, new StateCell<T>(item));
            count.Value += 1;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
            count.Value -= 1;
        }

        /// <summary>
        /// The search scans the items without reading count.Value, so RecordAccess is called on the
        /// count cell explicitly. When nothing matches, default is returned.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            count.RecordAccess();
            return items.Find(i => match(i.Value)) is { } cell ? cell.Value : default!;
        }

        public bool Exists(Predicate<T> match)
        {
            return FindIndex(match) != -1;
        }

        public int FindIndex(Predicate<T> match)
        {
            count.RecordAccess();
            return items.FindIndex(i => match(i.Value));
        }

        /// <summary>
        /// Sorting moves cells to new positions without writing their Values, so each cell is
        /// marked dirty afterwards.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            items.Sort((x, y) => comparison(x.Value, y.Value));
            foreach (var item in items)
            {
                item.MarkDirty();
            }
        }

        /// <summary>
        /// The count parameter hides the field, so the count cell must be reached as this.count.
        /// </summary>
        public void RemoveRange(int index, int count)
        {
            items.RemoveRange(index, count);
            this.count.Value -= count;
        }

        /// <summary>
        /// Re-reads list.Count on every MoveNext. Items added during a foreach are therefore
        /// visited too, and no modification check is made.
        /// </summary>
        public struct TrackedListEnumerator : IEnumerator<T>
        {
            private readonly TrackedList2<T> list;

            private int index;

            object IEnumerator.Current => list[index];

            public T Current => list[index];

            public TrackedListEnumerator(TrackedList2<T> list)
            {
                this.list = list;
                this.index = -1;
            }


            public bool MoveNext()
            {
                return ++index < list.Count;
            }

            public void Reset()
            {
                index = -1;
            }

            public void Dispose()
            {
            }
        }
    }

    /// <summary>
    /// Maps keys to cells in a backing Dictionary and keeps the entry count in its own cell. Count,
    /// and the value view built from it, read that cell.
    /// </summary>
    public sealed class TrackedDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, StateCell<TValue>> items = new Dictionary<TKey, StateCell<TValue>>();

        private readonly StateCell<int> count = new StateCell<int>();

        public TrackedDictionary()
        {
        }

        /// <summary>
        /// Copies each entry through Add, so the count cell ends equal to the source's count.
        /// </summary>
        public TrackedDictionary(Dictionary<TKey, TValue> dictionary)
        {
            foreach (var item in dictionary)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Replaces the default-comparer store so key lookups use the given comparer. The
        /// initializer has already created the count cell.
        /// </summary>
        public TrackedDictionary(IEqualityComparer<TKey> comparer)
        {
            items = new Dictionary<TKey, StateCell<TValue>>(comparer);
        }

        public int Count => count.Value;
        public bool IsReadOnly => false;

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, new StateCell<TValue>(item.Value));
        }

        public void Clear()
        {
            items.Clear();
            count.Value = 0;
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            foreach (var pair in items)
            {
                if (EqualityComparer<TKey>.Default.Equals(pair.Key, item.Key)
                    && EqualityComparer<TValue>.Default.Equals(pair.Value, item.Value))
                {
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            var i = 0;
            foreach (var pair in items)
            {
                array[arrayIndex + i] = new KeyValuePair<TKey, TValue>(pair.Key, pair.Value.Value);
                i += 1;
            }
        }

        /// <summary>
        /// Removes the key only if the stored value also equals the given value. Otherwise nothing
        /// changes and false is returned.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            if (!items.TryGetValue(item.Key, out var cell)
                || !EqualityComparer<TValue>.Default.Equals(cell.Value, item.Value))
            {
                return false;
            }

            return Remove(item.Key);
        }


        public void Add(TKey key, TValue value)
        {
            items.Add(key, new StateCell<TValue>(value));
            count.Value += 1;
        }

        public bool ContainsKey(TKey key)
        {
            return items.ContainsKey(key);
        }

        /// <summary>
        /// The count is decremented only when the backing dictionary actually removed the key, so a
        /// missing key leaves it unchanged.
        /// </summary>
        public bool Remove(TKey key)
        {
            if (!items.Remove(key))
            {
                return false;
            }

            count.Value -= 1;
            return true;
        }


        /// <summary>
        /// On a miss, value is set to default and false is returned.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            if (items.TryGetValue(key, out var rv))
            {
                value = rv.Value;
                return true;
            }

            value = default;
            return false;
        }

        public TValue this[TKey key]
        {
            // A missing key makes the backing Dictionary indexer throw KeyNotFoundException.
            get => items[key].Value;
            // The setter writes into an existing cell; a missing key goes through Add, which keeps
            // the count correct.
            set
            {
                if (items.TryGetValue(key, out var cell))
                {
                    cell.Value = value;
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        /// <summary>
        /// Keys is the backing dictionary's live key view, not a snapshot.
        /// </summary>
        ICollection<TKey> IDictionary<TKey, TValue>.Keys => items.Keys;
        /// <summary>
        /// Each call builds a new read-only view over the live cells. The view shares the count
        /// cell, so its Count tracks this dictionary.
        /// </summary>
        ICollection<TValue> IDictionary<TKey, TValue>.Values => new ValueCollection2(items.Values, count);

        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => items.Keys;
        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => new ValueCollection2(items.Values, count);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Wraps the backing Dictionary enumerator. Adding a key during enumeration makes that
        /// enumerator throw, but setting an existing key only writes into its cell and does not
        /// disturb it.
        /// </summary>
        public KeyValuePairEnumerator GetEnumerator()
        {
            return new KeyValuePairEnumerator(items.GetEnumerator());
        }

        /// <summary>
        /// Read-only view of the values. Add, Clear and Remove throw, while Contains and CopyTo
        /// unwrap each cell's Value.
        /// </summary>
        private readonly struct ValueCollection2 : ICollection<TValue>
        {
            private readonly Dictionary<TKey, StateCell<TValue>>.ValueCollection values;

            private readonly StateCell<int> count;

            public ValueCollection2(Dictionary<TKey, StateCell<TValue>>.ValueCollection values,
                                    StateCell<int> count)
            {
                this.values = values;
                this.count = count;
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator() => GetEnumerator();

            public ValueEnumerator GetEnumerator()
            {
                return new ValueEnumerator(values.GetEnumerator());
            }


            public void CopyTo(TValue[] array, int arrayIndex)
            {
                var i = 0;
                foreach (var value in values)
                {
                    array[arrayIndex + i] = value.Value;
                    i += 1;
                }
            }

            public void Add(TValue item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(TValue item)
            {
                foreach (var value in values)
                {
                    if (EqualityComparer<TValue>.Default.Equals(value.Value, item))
                    {
                        return true;
                    }
                }

                return false;
            }

            public bool Remove(TValue item)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Reads the shared count cell rather than counting the values.
            /// </summary>
            public int Count => count.Value;
            public bool IsReadOnly => true;

            /// <summary>
            /// Forwards each step to the wrapped enumerator and exposes the current cell's Value.
            /// Because the field holds a boxed enumerator, copies of this struct advance the same
            /// position.
            /// </summary>
            internal readonly struct ValueEnumerator : IEnumerator<TValue>
            {
                private readonly IEnumerator<StateCell<TValue>> enumerator;

                object IEnumerator.Current => enumerator.Current.Value;

                public TValue Current => enumerator.Current.Value;

                public ValueEnumerator(IEnumerator<StateCell<TValue>> enumerator)
                {
                    this.enumerator = enumerator;
                }

                public bool MoveNext()
                {
                    return enumerator.MoveNext();
                }

                public void Reset()
                {
                    enumerator.Reset();
                }

                public void Dispose()
                {
                    enumerator.Dispose();
                }
            }
        }


        /// <summary>
        /// Builds a new pair on each Current read, from the stored key and the current cell.
        /// Moving, resetting and disposing are all forwarded to the wrapped Dictionary enumerator.
        /// </summary>
        public readonly struct KeyValuePairEnumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            private readonly IEnumerator<KeyValuePair<TKey, StateCell<TValue>>> enumerator;

            object IEnumerator.Current => new KeyValuePair<TKey, TValue>(enumerator.Current.Key,
                                                                         enumerator.Current.Value);

            public KeyValuePair<TKey, TValue> Current => new KeyValuePair<TKey, TValue>(enumerator.Current.Key,
                enumerator.Current.Value);

            public KeyValuePairEnumerator(IEnumerator<KeyValuePair<TKey, StateCell<TValue>>> enumerator)
            {
                this.enumerator = enumerator;
            }

            public bool MoveNext()
            {
                return enumerator.MoveNext();
            }

            public void Reset()
            {
                enumerator.Reset();
            }

            public void Dispose()
            {
                enumerator.Dispose();
            }
        }
    }
}
