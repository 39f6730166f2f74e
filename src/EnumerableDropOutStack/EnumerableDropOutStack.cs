/*
 * Keeps only the newest items, up to the capacity, at the front of a linked list. Push adds at the
 * front and trims the back, so with capacity 3, pushing 1, 2, 3, 4 leaves 4, 3, 2 and Pop returns
 * 4.
 */
using System.Collections.Generic;

namespace EnumerableDropOutStack
{
    /// <summary>
    /// A stack of a fixed capacity: a push while full drops the oldest item.
    /// </summary>
    public class EnumerableDropOutStack<T>
    {
        private readonly LinkedList<T> items = new LinkedList<T>();
        private readonly int capacity;

        public EnumerableDropOutStack(int capacity)
        {
            this.capacity = capacity;
        }

        public void Push(T item)
        {
            items.AddFirst(item);
            if (items.Count > capacity)
                items.RemoveLast();
        }

        /// <summary>
        /// Pop and Peek on an empty stack throw, since First is then null.
        /// </summary>
        public T Pop()
        {
            T item = items.First.Value;
            items.RemoveFirst();
            return item;
        }

        public T Peek()
        {
            return items.First.Value;
        }

        public int Count()
        {
            return items.Count;
        }

        public void Clear()
        {
            items.Clear();
        }
    }
}
