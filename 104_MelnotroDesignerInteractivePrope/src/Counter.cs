/*
 * Tracks a count that never goes below zero: Inc raises it, Dec lowers it only while it is above
 * zero, and IsCounting is true while the count is nonzero, e.g. Inc, Inc, Dec leaves it counting.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel
{
    public class Counter : ICounter
    {
        private int count;

        public Counter()
        {
            count = 0;
        }

        public void Inc()
        {
            count++;
        }

        public void Dec()
        {
            if (count > 0)
            {
                count--;
            }
        }

        public bool IsCounting
        {
            get
            {
                return count != 0;
            }
        }
    }
}
