namespace Melnotro.Sch.Base.Collections
{
    /// <summary>
    /// Base of the items a PriorityQueue holds; the queue keeps each node's priority and heap slot
    /// on the node itself.
    /// </summary>
    public class PriorityQueueNode
    {
        public int Priority { get; internal set; }

        internal int QueueIndex { get; set; }

        /// <summary>
        /// Ties are broken by insertion order, so equal priorities leave in the order they came.
        /// </summary>
        internal long InsertionIndex { get; set; }
    }
}
