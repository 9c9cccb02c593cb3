/*
 * Keeps a doubly linked list in which each element carries its own next, prev and owning-list
 * links, so nothing is allocated per node. Every add method first detaches the element from
 * whatever list holds it, links it in, and records this list as its root. Removal relinks the
 * neighbours and moves first or last when the element is at an end. CutFirst splits off a leading
 * chain for callers such as ObjectPool, which take several elements at once.
 */
using System.Collections;
using System.Collections.Generic;

namespace BRINOLIO.Extensions
{
    public class IntrusiveList<T> : ValuesBase, IEnumerable<T> where T : IntrusiveList<T>.IItem
    {
        /// <summary>
        /// Contract for list elements: next and prev are the neighbours, root is the list currently
        /// holding the element or null.
        /// </summary>
        public interface IItem
        {
            T next { get; set; }
            T prev { get; set; }
            IntrusiveList<T> root { get; set; }

            void Detach();
        }

        public class Item : ValuesBase, IItem
        {
            public T next { get; set; }
            public T prev { get; set; }
            public IntrusiveList<T> root { get; set; }

            /// <summary>
            /// With no root the element is in no list, so there is nothing to unlink.
            /// </summary>
            public void Detach()
            {
                if (root == null)
                    return;

                root.Remove(this);
            }
        }

        public T first;
        public T last;

        public IntrusiveList()
        {
        }

        public void AddFirst(T item)
        {
            // Unlinks the item from its current list first, so an item is never in two lists at
            // once.
            item.Detach();

            item.prev = default(T);

            if (first != null)
            {
                item.next = first;
                first.prev = item;
                first = item;
            }
            else
            {
                first = item;
                last = item;
                item.next = default(T);
            }

            item.root = this;
        }

        public void AddLast(T item)
        {
            item.Detach();

            item.next = default(T);

            if (last != null)
            {
                item.prev = last;
                last.next = item;
                last = item;
            }
            else
            {
                first = item;
                last = item;
                item.prev = default(T);
            }

            item.root = this;
        }

        /// <summary>
        /// A null where means there is nothing to insert before, so the item goes to the end.
        /// </summary>
        public void AddBefore(T item, T where)
        {
            item.Detach();

            if (where == null)
            {
                AddLast(item);
                return;
            }

            item.prev = where.prev;
            item.next = where;
            where.prev = item;

            // A null prev means where was the head, so the item becomes the new head.
            if (item.prev != null)
            {
                item.prev.next = item;
            }
            else
            {
                first = item;
            }

            item.root = this;
        }

        /// <summary>
        /// A null where inserts at the front, mirroring AddBefore.
        /// </summary>
        public void AddAfter(T item, T where)
        {
            item.Detach();

            if (where == null)
            {
                AddFirst(item);
                return;
            }

            item.next = where.next;
            item.prev = where;
            where.next = item;

            if (item.next != null)
            {
                item.next.prev = item;
            }
            else
            {
                last = item;
            }

            item.root = this;
        }

        /// <summary>
        /// Treated as empty when either end is null.
        /// </summary>
        public bool IsEmpty { get { return first == null || last == null; } }

        public T RemoveFirst()
        {
            var item = first;

            if (item != null)
                Remove(item);

            return item;
        }

        public T RemoveLast()
        {
            var item = last;

            if (item != null)
                Remove(item);

            return item;
        }

        /// <summary>
        /// Reads both neighbours before clearing the item's links. A null next means the item was
        /// last, so last moves back to prev; a null prev means it was first, so first moves forward
        /// to next.
        /// </summary>
        public void Remove(IItem item)
        {
            T next = item.next;
            T prev = item.prev;

            item.next = default(T);
            item.prev = default(T);

            if (next != null)
            {
                next.prev = prev;
            }
            else
            {
                last = prev;
            }

            if (prev != null)
            {
                prev.next = next;
            }
            else
            {
                first = next;
            }

            item.root = null;
        }

        public IEnumerator<T> GetEnumerator()
        {
            T node = first;
            while (node != null)
            {
                yield return node;

                node = node.next;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Clears only each node's root and the list ends; the links between nodes are left in
        /// place.
        /// </summary>
        public void Clear()
        {
            for (var node = first; node != null; node = node.next)
            {
                node.root = null;
            }

            last = first = default(T);
        }

        /// <summary>
        /// Makes item the new tail by cutting the link after it.
        /// </summary>
        public void RemoveFrom(T item)
        {
            if (first == null)
                return;

            last = item;

            if (last.next != null)
            {
                last.next.prev = default(T);
            }

            last.next = default(T);
        }

        /// <summary>
        /// Splits off up to count leading nodes as a chain headed by firstNode, clears their roots,
        /// and returns how many were taken. Example: with 2 nodes and count 5, the loop stops at i
        /// = 2 when iter is null, the whole list is cleared, and 2 is returned. With 3 nodes and
        /// count 3, iter ends on the third node, first becomes null, and 3 is returned.
        /// </summary>
        public int CutFirst(int count, out T firstNode)
        {
            T first_node = default(T);
            firstNode = first_node;

            if (count <= 0 || IsEmpty)
                return 0;

            firstNode = first;
            var iter = firstNode;
            int i = 1;
            for (; i < count; ++i)
            {
                iter = iter.next;

                if (iter == null)
                {
                    break;
                }
            }

            if (iter == null)
            {
                Clear();
            }
            else
            {
                first = iter.next;
                if (first == null)
                    last = default(T);
                first_node = default(T);
                iter.next = first_node;
            }

            // The remaining head must not point back into the cut chain.
            if (first != null)
            {
                first_node = default(T);
                first.prev = first_node;
            }

            if (firstNode != null)
            {
                for (var node = firstNode; node != null; node = node.next)
                {
                    node.root = null;
                }
            }

            return i;
        }
    }
}
