/*
 * Compares schematic ellipses by their two radii, line width, fill and transparency, in addition
 * to the graphical-object properties. It also adds a location-based matching method to the ones it
 * inherits.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Sch.Converters;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class SchEllipseComparer : SchGraphicalObjectComparer<ISch_Ellipse>
    {
        public SchEllipseComparer(SchComparer schComparer)
            : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty<int>("Radius", obj => obj.GetState_Radius());
            RegisterProperty<int>("SecondaryRadius", obj => obj.GetState_SecondaryRadius());
            RegisterProperty<TSize>("LineWidth", obj => obj.GetState_LineWidth());
            RegisterProperty<bool>("IsSolid", obj => obj.GetState_IsSolid());
            RegisterProperty<bool>("Transparent", obj => obj.GetState_Transparent());
        }

        protected override IEnumerable<MatchingMethodsProvider<ISch_Ellipse>.MatchingMethod> GetMatchingMethods()
        {
            // The inherited matching methods come first, then one that keys each ellipse by its
            // location turned into a string through SchLocationConverter.
            return
                ConcatMatchingMethods(base.GetMatchingMethods(),
                    obj => SchLocationConverter.ToString(obj.GetState_Location()));
        }
    }
}
