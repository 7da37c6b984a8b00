/*
 * Extends the polygon comparer with the line style property, so basic polylines are compared on
 * line style in addition to the inherited polygon properties.
 */
using System.Collections.Generic;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal abstract class SchBasicPolylineComparer<TObj> : SchPolygonComparer<TObj> where TObj : ISch_BasicPolyline
    {
        public SchBasicPolylineComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("LineStyle", obj => obj.GetState_LineStyle());
        }
    }
}
