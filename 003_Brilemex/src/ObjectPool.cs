/*
 * Preallocates a fixed array of objects and hands them out as a stack. Push resets the next stored
 * object through a callback and raises Count. Pop lowers Count and returns the top object, which
 * stays in the array and is reset again on a later Push. Only the first Count slots are live, and
 * enumeration and CopyTo see just those, from bottom to top.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Brilemex
{
    public sealed class ObjectPool<T> : IEnumerable<T>, ICollection, IReadOnlyCollection<T>
    {
        private readonly T[] items;

        public int Count
        {
            get;
            private set;
        }

        public bool IsSynchronized => false;
        public object SyncRoot => this;

        IEnumerator IEnumerable.GetEnumerator() => (IEnumerator)GetEnumerator();
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => (IEnumerator<T>)GetEnumerator();

        public Enumerator2 GetEnumerator() => new Enumerator2(this);

        /// <summary>
        /// Every slot is filled here once, so later Pushes reuse these objects instead of creating
        /// new ones, and the capacity never changes.
        /// </summary>
        public ObjectPool(int capacity, Func<T> initializer)
        {
            items = new T[capacity];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = initializer();
            }
        }

        public T this[int i]
        {
            // Reaches the whole backing array, not only the first Count live slots.
            get => items[i];
            set => items[i] = value;
        }

        public void CopyTo(Array array, int index)
        {
            // Copies only the first Count items of the backing array.
            Array.Copy(items, 0, array, index, Count);
        }

        /// <summary>
        /// The slot at Count is reset by clearFunc before it becomes the new top. When Count equals
        /// capacity, the array access throws IndexOutOfRangeException.
        /// </summary>
        public void Push(Action<T> clearFunc)
        {
            clearFunc(items[Count]);
            Count++;
        }

        public T Peek()
        {
            return items[Count - 1];
        }

        public T Pop()
        {
            return items[--Count];
        }

        public struct Enumerator2 : IEnumerator<T>
        {
            private readonly ObjectPool<T> stack;
            private int index;

            object IEnumerator.Current => stack[index];
            public T Current => stack[index];

            public Enumerator2(ObjectPool<T> stack)
            {
                this.stack = stack;
                index = -1;
            }

            public bool MoveNext()
            {
                // The index runs from 0 to Count - 1, so items above Count are skipped.
                return ++index < stack.Count;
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
}
