/*
 * Pools objects that are also intrusive list elements by keeping the unused ones in a free list.
 * Allocate takes from the head of the free list and creates a new object when the list is empty.
 * Deallocate pushes objects back onto the head.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BRINOLIO.Extensions
{
    public class ObjectPool<T> : ValuesBase, IEnumerable<T> where T : IntrusiveList<T>.IItem, new()
    {
        private readonly IntrusiveList<T> free;
        
        /// <summary>
        /// Fills the free list with capacity new objects in advance.
        /// </summary>
        public ObjectPool(uint capacity)
        {
            free = new IntrusiveList<T>();

            for(int i = 0; i < capacity; i++ )
            {
                T item = new T();
                free.AddLast(item);           
            }
        }

        public void Clear()
        {
            free.Clear();
        }

        public T Allocate()
        {
            if(free.IsEmpty)
            {               
                return new T();

            }
             T item = free.RemoveFirst();
            if(item == null)
            {
                Debug.LogWarning(@"==== Can't allocate item" );
            }
            return item;
        }

        /// <summary>
        /// Returns the head of a next/prev-linked chain of count objects that belongs to no list.
        /// Pooled objects are cut first, then new ones are prepended for any shortfall. Example:
        /// with 2 free and count 5, CutFirst returns 2 and three new objects are put in front of
        /// them.
        /// </summary>
        public T Allocate(int count)
        {
            if(count <= 0)
            {
                return default(T);
            }
            if(count == 1)
            {
                return Allocate();
            }
            T node;
            int allocated = free.CutFirst(count, out node);

            for (int i = allocated; i < count; ++i)
            {
                T next = node;
                node = new T();
                node.next = next;
                if (next != null)
                {
                    next.prev = node;
                }
            }

            return node;
        }

        public void Deallocate(T item)
        {
            free.AddFirst(item);
        }
        
        public void Deallocate(IntrusiveList<T> list)
        {

            // Saves next before Detach, because Detach clears the node's links.
            for (var node = list.first; node != null; )
            {
                var next = node.next;

                node.Detach();

                Deallocate(node);

                node = next;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return free.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
