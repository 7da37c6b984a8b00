/*
 * Compares buses with exactly the properties and matching inherited from the wire comparer; the
 * override only calls the base registration.
 */
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchBusComparer<TObj> : SchWireComparer<TObj> where TObj : ISch_Bus
    {
        public SchBusComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
        }
    }
}
