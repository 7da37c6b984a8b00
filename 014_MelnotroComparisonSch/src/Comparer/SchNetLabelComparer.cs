/*
 * Compares net labels using only the label comparer's properties and matching methods, adding
 * nothing.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    class SchNetLabelComparer : SchLabelComparer<ISch_NetLabel>
    {
        public SchNetLabelComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
