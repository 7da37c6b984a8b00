/*
 * Compares blankets with the inherited polygon properties plus line style and collapsed state,
 * registered after the base properties so they follow them in registration order.
 */
using System;
using System.Collections.Generic;
using Rt_Schematic;
using Melnotro.Comparison.Sch.Converters;
using Melnotro.Comparison.Contracts.Matching;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchBlanketComparer : SchPolygonComparer<ISch_Blanket>
    {
        public SchBlanketComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("LineStyle", obj => obj.GetState_LineStyle());
            RegisterProperty("Collapsed", obj => obj.GetState_Collapsed());
        }
     }
}
