/*
 * Compares compile masks with the inherited rectangle properties plus their collapsed state, which
 * is registered after the base properties.
 */
using System.Collections.Generic;
using Rt_Schematic;
using Melnotro.Comparison.Sch.Converters;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchCompileMaskComparer : SchRectangleComparer<ISch_CompileMask>
    {
        public SchCompileMaskComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Collapsed", obj => obj.GetState_Collapsed());
        }
     }
}
