/*
 * Compares harness connector types using only the complex-text properties.
 */
using rt_basic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchHarnessConnectorTypeComparer : SchComplexTextComparer<ISch_HarnessConnectorType>
    {
        public SchHarnessConnectorTypeComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            // Nothing is added here, so the compared set is exactly the inherited one.
            base.RegisterProperties();
        }
    }
}
