using System;
using System.Collections.Generic;

namespace BRINOLIO.Extensions
{
    /// <summary>
    /// The pools of PoolItem objects, one free list per item type.
    /// </summary>
    public static class Pool
    {
        private static readonly Dictionary<Type, Stack<PoolItem>> pools = new Dictionary<Type, Stack<PoolItem>>();

        private static Stack<PoolItem> GetPool(Type type)
        {
            Stack<PoolItem> pool;
            if (pools.TryGetValue(type, out pool) == false)
            {
                pool = new Stack<PoolItem>();
                pools.Add(type, pool);
            }

            return pool;
        }

        public static void CreatePool<T>(int capacity) where T : PoolItem, new()
        {
            var pool = GetPool(typeof(T));
            while (pool.Count < capacity)
            {
                var item = new T();
                item.isInPool = true;
                pool.Push(item);
            }
        }

        /// <summary>
        /// Takes an item of T, so a pool size can be written as the receiver:
        /// parameters.pool.souls.Spawn&lt;UnitSoul&gt;().
        /// </summary>
        public static T Spawn<T>(this int capacity) where T : PoolItem, new()
        {
            if (pools.ContainsKey(typeof(T)) == false)
            {
                CreatePool<T>(capacity);
            }

            var pool = GetPool(typeof(T));
            var item = pool.Count > 0 ? (T)pool.Pop() : new T();
            item.isInPool = false;
            item.OnNewPool();

            return item;
        }

        /// <summary>
        /// Puts the item back into the pool of its own type; null and items already in a pool are
        /// ignored.
        /// </summary>
        public static void Recycle(PoolItem item)
        {
            if (item == null || item.isInPool == true) return;

            item.isInPool = true;
            GetPool(item.GetType()).Push(item);
        }

        /// <summary>
        /// Drops every pool and its items; the next Spawn creates the pool again.
        /// </summary>
        public static void Clear()
        {
            pools.Clear();
        }
    }
}
