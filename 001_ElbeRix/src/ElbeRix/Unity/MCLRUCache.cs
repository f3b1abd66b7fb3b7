using System.Collections.Generic;

namespace ElbeRix.Unity
{
    /// <summary>
    /// Keeps at most capacity entries; adding past that drops the one least recently added or got.
    /// </summary>
    public class MCLRUCache<TKey, TValue>
    {
        private readonly int capacity;
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> map = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
        // Most recently used first.
        private readonly LinkedList<KeyValuePair<TKey, TValue>> order = new LinkedList<KeyValuePair<TKey, TValue>>();

        public MCLRUCache(int capacity)
        {
            this.capacity = capacity;
        }

        /// <summary>
        /// A key not held gives default(TValue).
        /// </summary>
        public TValue Get(TKey key)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (!map.TryGetValue(key, out node)) return default(TValue);
            order.Remove(node);
            order.AddFirst(node);
            return node.Value.Value;
        }

        // Called only after a Get that missed, so the key is new.
        public void Add(TKey key, TValue value)
        {
            map[key] = order.AddFirst(new KeyValuePair<TKey, TValue>(key, value));
            if (order.Count > capacity)
            {
                map.Remove(order.Last.Value.Key);
                order.RemoveLast();
            }
        }
    }
}
