/*
 * Compares PCB components as groups whose contained objects are limited to pads. It adds
 * designator, comment, footprint, location and rotation properties. When both components expose
 * primitive parameters, their parameters are matched by name and compared pairwise with
 * PcbParameterComparer. Any changes are folded into a single "Parameter" collection difference
 * that follows the group's own differences.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;
using Melnotro.Comparison.Pcb.Context;
using Melnotro.Comparison.Pcb.Converters;
using RT_PCB;

namespace Melnotro.Comparison.Pcb.Comparison
{
    class PcbComponentComparer<TObj> :
        PcbGroupComparer<TObj>
        where TObj : RT_PCB.IPCB_Component
    {
        public PcbComponentComparer(PcbComparer pcbComparer)
            : base(pcbComparer)
        {
        }

        protected override string GetKind(TObj obj)
        {
            return "Component";
        }

        /// <summary>
        /// A component's name is its designator text, the same value registered below as the
        /// Designator property.
        /// </summary>
        protected override string GetName(TObj obj)
        {
            return obj.GetState_Name().GetState_Text();
        }

        /// <summary>
        /// Turns the index-based parameter collection into a lazy sequence; Count() is called again
        /// on every loop test.
        /// </summary>
        IEnumerable<IPCB_Parameter> GetParameterList(IPCB_PrimitiveParameters parameters)
        {
            for (var i = 0; i < parameters.Count(); i++)
            {
                yield return parameters.GetParameterByIndex(i);
            }
        }

        /// <summary>
        /// Only pads among the contained primitives take part in the Items comparison.
        /// PcbGroupComparer applies this filter before matching, so every other object kind is
        /// dropped.
        /// </summary>
        protected override bool AcceptContainedObjectToCompare(IPCB_Primitive obj)
        {
            return obj.GetState_ObjectID() == TObjectId.ePadObject;
        }

        protected override IEnumerable<CollectionPropertyDifference> CompareItems(TObj obj1, TObj obj2, IComparisonContext context)
        {
            // The base result is a lazy sequence, so the parameter difference is appended with
            // Concat instead of being added to a list.
            var differences = base.CompareItems(obj1, obj2, context);
            // Parameters are compared only when both components expose IPCB_PrimitiveParameters;
            // otherwise only the base differences are returned.
            var obj1PrimitiveParameters = obj1 as IPCB_PrimitiveParameters;
            if (obj1PrimitiveParameters != null)
            {
                var obj2PrimitiveParameters = obj2 as IPCB_PrimitiveParameters;
                if (obj2PrimitiveParameters != null)
                {
                    CollectionPropertyDifference difference = null;

                    // Parameters are grouped by name and then matched within each group by name,
                    // with matching messages going to the comparer's logger.
                    var matchResults = new ObjectGroupsMatcher<IPCB_Parameter, string>(
                        item => item.GetName(),
                        groupKey => new MatchingMethodsProvider<IPCB_Parameter>(
                            new MatchingMethodsProvider<IPCB_Parameter>.MatchingMethod[] { param => param.GetName() }
                            ), PcbComparer.Logger)
                        .Match(GetParameterList(obj1PrimitiveParameters), GetParameterList(obj2PrimitiveParameters));

                    // One parameter comparer is created per call and reused for every matched
                    // pair.
                    IObjectComparer parameterComparer = new PcbParameterComparer<IPCB_Parameter>(PcbComparer);
                    foreach (var matchPair in matchResults)
                    {
                        // The difference starts as null and is passed by ref, so every pair feeds
                        // the same collection difference named Parameter. It is appended below
                        // only if it was created.
                        AddCollectionPropertyDifference(ref difference,
                            parameterComparer.Compare(matchPair.Obj1, matchPair.Obj2, getContext()), "Parameter");
                    }

                    if (difference != null)
                    {
                        differences = differences.Concat(new[] { difference });
                    }
                }
            }

            // Each pair gets a fresh context built from the comparer's length unit, not the
            // context passed into this method.
            IComparisonContext getContext()
            {
                return new PcbComparisonContext(PcbComparer.LengthUnit);
            }

            return differences;
        }

        protected override void RegisterProperties()
        {
            base.RegisterProperties();
            RegisterProperty("Designator", obj => obj.GetState_Name().GetState_Text());
            RegisterProperty("Designator.Visibility", obj => obj.GetState_NameOn());
            // X and Y are combined into one CoordPoint, so a move is reported as a single property
            // formatted by the point converter.
            RegisterProperty("Designator.Location", obj => new CoordPoint(obj.GetState_Name().GetState_XLocation(), obj.GetState_Name().GetState_YLocation()), null, PcbCoordPointConverter);
            RegisterProperty("Comment", obj => obj.GetState_Comment().GetState_Text());
            RegisterProperty("Comment.Visibility", obj => obj.GetState_CommentOn());
            RegisterProperty("Comment.Location", obj => new CoordPoint(obj.GetState_Comment().GetState_XLocation(), obj.GetState_Comment().GetState_YLocation()), null, PcbCoordPointConverter);
            RegisterProperty("Footprint", obj => obj.GetState_Pattern());
            RegisterProperty("Location", obj => new CoordPoint(obj.GetState_XLocation(), obj.GetState_YLocation()), null, PcbCoordPointConverter);
            RegisterProperty("Rotation", obj => obj.GetState_Rotation(), null, PcbAngleConverter);
        }
    }
}
