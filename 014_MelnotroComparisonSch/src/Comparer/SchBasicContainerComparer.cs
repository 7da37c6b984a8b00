/*
 * Base comparer for schematic containers: they are matched by handle and, after the inherited item
 * comparison, their accepted direct children are matched per object-id group and compared
 * recursively through SchComparer, with all child differences merged under the Items property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Helpers;
using Melnotro.Comparison.Sch.Context;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal abstract class SchBasicContainerComparer<TObj> : SchObjectComparer<TObj> where TObj : ISch_BasicContainer
    {
        public SchBasicContainerComparer(SchComparer schComparer) : base(schComparer)
        {
        }

        /// <summary>
        /// Property name under which all child-object differences are grouped.
        /// </summary>
        private const string ContainedObjectsPropertyName = "Items";

        protected override IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod>
            GetMatchingMethods()
        {
            // The handle is the sole matching method for containers.
            return new MatchingMethodsProvider<TObj>.MatchingMethod[]
                   {
                       obj => obj.GetState_Handle()
                   };
        }

        protected override string GetDisplayText(TObj obj)
        {
            return obj.GetState_DescriptionString();
        }

        protected override string GetName(TObj obj)
        {
            // Containers carry no name here; null is returned for every object.
            return null;
        }

        protected override string GetHandle(TObj obj)
        {
            return obj.GetState_Handle();
        }

        protected override string GetKind(TObj obj)
        {
            return obj.GetState_ObjectId().ToString();
        }

        protected override string GetUniqueId(TObj obj)
        {
            return obj.GetState_UniqueId();
        }

        protected override IEnumerable<CollectionPropertyDifference> CompareItems(TObj obj1, TObj obj2,
                                                                                  IComparisonContext context)
        {
            // Inherited item differences are yielded first, then the single merged difference for
            // contained objects, if any.
            foreach (var propertyDifference in base.CompareItems(obj1, obj2, context))
                yield return propertyDifference;

            var propertyDifference1 = GetContainedObjectsDifferences(obj1, obj2, context);
            if (propertyDifference1 != null)
                yield return propertyDifference1;
        }

        /// <summary>
        /// By default only children whose object id is in TObjectId.eSchParamSet take part;
        /// subclasses can override this to change which children are compared.
        /// </summary>
        protected virtual bool AcceptContainedObjectToCompare(ISch_BasicContainer obj)
        {
            return obj.GetState_ObjectId().InSet(
                                                 TObjectId.eSchParamSet);
        }

        private IEnumerable<ISch_BasicContainer> GetContainedObjects(TObj obj)
        {
            return Helper.IterateFirstLevel(obj).Where(AcceptContainedObjectToCompare);
        }

        private CollectionPropertyDifference GetContainedObjectsDifferences(TObj obj1, TObj obj2,
                                                                            IComparisonContext context)
        {
            CollectionPropertyDifference difference = null;

            // Children are grouped by object id, and each group's matching methods come from that
            // id's registered comparer; when SchComparer has no comparer for an id, the provider
            // passed is null.
            var matcher = new ObjectGroupsMatcher<ISch_BasicContainer, TObjectId>
                (
                 item => item.GetState_ObjectId(),
                 groupKey => SchComparer.GetObjectComparer(groupKey)?.MatchingMethodsProvider, Logger);
            foreach (var pair in matcher.Match(GetContainedObjects(obj1), GetContainedObjects(obj2)))
            {
                // Every matched pair is compared with a fresh child context wrapping the parent
                // context, and the result is folded into difference by reference under the Items
                // name.
                AddCollectionPropertyDifference(ref difference
                                              , SchComparer.Compare(pair.Obj1, pair.Obj2,
                                                                    new SchObjectComparisonContext((SchComparisonContext)context)),
                                                ContainedObjectsPropertyName);
            }
            // Remains null when the matcher yields no pairs.
            return difference;
        }
    }
}
