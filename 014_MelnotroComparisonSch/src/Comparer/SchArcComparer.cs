/*
 * Compares arc objects on the inherited graphical properties plus radius, line width and start and
 * end angles, and adds a location-based key to the inherited matching methods.
 */
using System;
using System.Collections.Generic;
using Rt_Schematic;
using Melnotro.Comparison.Sch.Converters;
using Melnotro.Comparison.Contracts.Matching;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchArcComparer<TObj> : SchGraphicalObjectComparer<TObj> where TObj : ISch_Arc
    {
        public SchArcComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Radius", obj => obj.GetState_Radius());
            RegisterProperty("LineWidth", obj => obj.GetState_LineWidth());
            RegisterProperty("StartAngle", obj => obj.GetState_StartAngle());
            RegisterProperty("EndAngle", obj => obj.GetState_EndAngle());
        }

        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            // The extra method turns the location into text through SchLocationConverter, so arcs
            // can also be paired by identical position text.
            return ConcatMatchingMethods(base.GetMatchingMethods(),
                                         obj => SchLocationConverter.ToString(obj.GetState_Location()));
        }
    }
}
