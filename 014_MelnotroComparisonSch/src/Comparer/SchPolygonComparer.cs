/*
 * Extends graphical-object comparison to polygons. It is generic over TObj, so any type
 * constrained to ISch_Polygon can reuse it. It registers line width, solidity, transparency and
 * vertex count after the base properties. It also appends one matching method, keyed on the
 * polygon's Helper.ToString text, after the methods the base supplies.
 */
using System.Collections.Generic;
using Melnotro.Comparison.Contracts.Matching;
using Rt_Schematic;

namespace Melnotro.Comparison.Sch.Comparer
{
    // Interface: ISch_Polygon
    // Parent: SchGraphicalObject
    internal class SchPolygonComparer<TObj> : SchGraphicalObjectComparer<TObj> where TObj : ISch_Polygon
    {
        public SchPolygonComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();

            RegisterProperty<TSize>("LineWidth", obj => obj.GetState_LineWidth());
            RegisterProperty<bool>("IsSolid", obj => obj.GetState_IsSolid());
            RegisterProperty<bool>("Transparent", obj => obj.GetState_Transparent());
            RegisterProperty<int>("VerticesCount", obj => obj.GetState_VerticesCount());
        }

        /// <summary>
        /// The base matching methods come first in the combined sequence, followed by the single
        /// polygon-text method.
        /// </summary>
        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods()
        {
            return ConcatMatchingMethods(base.GetMatchingMethods(),
                new[]
                {
                    new MatchingMethodsProvider<TObj>.MatchingMethod(obj => Helper.ToString((ISch_Polygon)obj))
                });
        }
    }
}
