/*
 * Compares PCB groups. It first yields the base property differences, then one "Items" difference
 * covering the group's contained primitives. Contained objects come from Helper.GetGroupObjects,
 * filtered by an overridable hook. They are grouped by object ID and matched with the matching
 * methods of the comparer PcbComparer holds for that kind. Each matched pair is compared through
 * PcbComparer.Compare.
 */
using System.Collections.Generic;
using System.Linq;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;

namespace Melnotro.Comparison.Pcb.Comparison
{
    class PcbGroupComparer<TObj> :
        PcbObjectComparer<TObj>
        where TObj : RT_PCB.IPCB_Group
    {
        private const string ContainedObjectsPropertyName = "Items";

        public PcbGroupComparer(PcbComparer pcbComparer)
            : base(pcbComparer)
        {
        }

        /// <summary>
        /// Hook for subclasses. The base accepts every primitive, and PcbComponentComparer narrows
        /// it to pads.
        /// </summary>
        protected virtual bool AcceptContainedObjectToCompare(RT_PCB.IPCB_Primitive obj)
        {
            return true;
        }

        private IEnumerable<RT_PCB.IPCB_Primitive> GetContainedObjects(TObj obj)
        {
            return Helper.GetGroupObjects(obj).Where(AcceptContainedObjectToCompare);
        }

        CollectionPropertyDifference GetContainedObjectsDifferences(TObj obj1, TObj obj2, IComparisonContext context)
        {
            CollectionPropertyDifference difference = null;

            // The ?. operator yields a null provider when PcbComparer returns no comparer for an
            // object kind.
            var matchResults = new ObjectGroupsMatcher<RT_PCB.IPCB_Primitive, RT_PCB.TObjectId>(
                item => item.GetState_ObjectID(),
                groupKey => PcbComparer.GetObjectComparer(groupKey)?.MatchingMethodsProvider,
                PcbComparer.Logger)
                .Match(GetContainedObjects(obj1), GetContainedObjects(obj2));

            foreach (var matchPair in matchResults)
            {
                // Pairs go through PcbComparer.Compare rather than this comparer, and all results
                // are folded by ref into one difference named Items.
                AddCollectionPropertyDifference(ref difference,
                    PcbComparer.Compare(matchPair.Obj1, matchPair.Obj2, getContext()),
                    ContainedObjectsPropertyName);
            }

            // Each pair gets a fresh context built from the comparer's length unit; the context
            // parameter is not used here.
            IComparisonContext getContext()
            {
                return new Context.PcbComparisonContext(PcbComparer.LengthUnit);
            }

            return difference;
        }

        /// <summary>
        /// This is an iterator, so contained-object matching runs only after the caller has
        /// enumerated past the base differences.
        /// </summary>
        protected override IEnumerable<CollectionPropertyDifference> CompareItems(TObj obj1, TObj obj2, IComparisonContext context)
        {
            var differences = base.CompareItems(obj1, obj2, context);

            foreach (var difference in differences)
            {
                yield return difference;
            }

            var containedObjectsDifferences = GetContainedObjectsDifferences(obj1, obj2, context);
            if (containedObjectsDifferences != null)
            {
                yield return containedObjectsDifferences;
            }
        }
    }
}
