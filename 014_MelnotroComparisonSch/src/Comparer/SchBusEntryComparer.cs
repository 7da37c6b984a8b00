/*
 * Compares bus entries with exactly the properties inherited from the line comparer, adding
 * nothing of its own.
 */
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchBusEntryComparer : SchLineComparer<ISch_BusEntry>
    {
        public SchBusEntryComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
