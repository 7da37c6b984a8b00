/*
 * A binary min-heap stored in a List, where the children of index i sit at 2i+1 and 2i+2. Each
 * node carries its priority, its insertion number and its current heap index, and Place keeps that
 * index right whenever a node moves. Equal priorities come out in the order they went in, because
 * insertion number breaks ties. Enqueue appends and sifts up, and Dequeue moves the last node to
 * the root and sifts down.
 */
using System.Collections.Generic;

namespace Melnotro.Sch.Base.Collections
{
    /// <summary>
    /// Binary min-heap of nodes: Dequeue returns the node with the lowest priority.
    /// </summary>
    public class PriorityQueue<T> where T : PriorityQueueNode
    {
        private readonly List<T> heap;
        /// <summary>
        /// Counts enqueues since the last Clear; it only orders nodes of equal priority.
        /// </summary>
        private long insertions;

        public PriorityQueue(int capacity)
        {
            heap = new List<T>(capacity);
        }

        public int Count => heap.Count;

        public void Clear()
        {
            heap.Clear();
            insertions = 0;
        }

        public void Enqueue(T node, int priority)
        {
            node.Priority = priority;
            // Enqueue A then B, both with priority 5: A gets 0 and B gets 1, so A is dequeued
            // first.
            node.InsertionIndex = insertions++;
            node.QueueIndex = heap.Count;
            heap.Add(node);
            SiftUp(node.QueueIndex);
        }

        public T Dequeue()
        {
            // On an empty queue heap[0] throws ArgumentOutOfRangeException.
            var first = heap[0];
            var last = heap[heap.Count - 1];
            heap.RemoveAt(heap.Count - 1);
            // When the removed last node was the only one, it is also the node returned and
            // nothing is left to reorder.
            if (heap.Count > 0)
            {
                Place(last, 0);
                SiftDown(0);
            }

            return first;
        }

        private bool Before(T a, T b) =>
            a.Priority < b.Priority || a.Priority == b.Priority && a.InsertionIndex < b.InsertionIndex;

        private void Place(T node, int index)
        {
            heap[index] = node;
            node.QueueIndex = index;
        }

        private void SiftUp(int index)
        {
            var node = heap[index];
            while (index > 0)
            {
                // Index 5 has parent 2, since (5 - 1) / 2 = 2; index 6 has the same parent.
                var parent = (index - 1) / 2;
                if (!Before(node, heap[parent]))
                {
                    break;
                }

                // Parents slide down into the hole, and the rising node is written once when the
                // loop stops.
                Place(heap[parent], index);
                index = parent;
            }

            Place(node, index);
        }

        private void SiftDown(int index)
        {
            var node = heap[index];
            while (true)
            {
                var child = 2 * index + 1;
                if (child >= heap.Count)
                {
                    break;
                }

                // Takes the smaller of the two children, so the heap order holds after the swap.
                if (child + 1 < heap.Count && Before(heap[child + 1], heap[child]))
                {
                    child++;
                }

                if (!Before(heap[child], node))
                {
                    break;
                }

                Place(heap[child], index);
                index = child;
            }

            Place(node, index);
        }
    }
}
