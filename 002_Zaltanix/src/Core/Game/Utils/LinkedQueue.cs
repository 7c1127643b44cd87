using System.Collections.Generic;

namespace Zaltanix.Core.Game.Utils
{
    // A queue that can also drop any element (DataWarehouse keeps its unresolved models in one).
    public class LinkedQueue<T>
    {
        private readonly LinkedList<T> list = new LinkedList<T>();

        public int Count { get { return list.Count; } }

        public void Enqueue(T item) { list.AddLast(item); }

        public T Dequeue()
        {
            T item = list.First.Value;
            list.RemoveFirst();
            return item;
        }

        public bool Remove(T item) { return list.Remove(item); }

        public void Clear() { list.Clear(); }
    }
}
