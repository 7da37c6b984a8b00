/*
 * Compares designators using only the parameter comparer's properties, since RegisterProperties
 * calls the base and adds nothing.
 */
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchDesignatorComparer : SchParameterComparer<ISch_Designator>
    {
        public SchDesignatorComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
