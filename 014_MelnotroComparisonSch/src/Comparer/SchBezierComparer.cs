/*
 * Compares Bezier curves using exactly the properties inherited from the basic polyline comparer;
 * the override adds nothing beyond calling the base registration.
 */
using System;
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchBezierComparer : SchBasicPolylineComparer<ISch_Bezier>
    {
        public SchBezierComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
         }
     }
}
