/*
 * Typed base for comparers of one object kind. Derived classes register property comparers and
 * supply matching methods and identity strings, and the base turns a pair of objects into an
 * ObjectDifference. Construction calls RegisterProperties first, then builds the matching
 * provider. Compare classifies the pair as Added, Removed or Updated, or returns null when nothing
 * differs, after running every registered property comparer and then CompareItems. The
 * IObjectComparer members cast their arguments to TObj and forward to the typed members.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Matching;

using static Melnotro.Comparison.Helpers.CommonHelper;

namespace Melnotro.Comparison.Contracts.Implementation
{
    public abstract class ObjectComparer<TObj> : IObjectComparer
    {
        private readonly IList<IPropertyComparer<TObj>> properties = new List<IPropertyComparer<TObj>>();

        /// <summary>
        /// RegisterProperties is virtual and runs inside this constructor, before any derived
        /// constructor body. Overrides may therefore only rely on state set by then, such as
        /// ConvertersProvider assigned just above.
        /// </summary>
        public ObjectComparer(IValueConvertersProvider convertersProvider)
        {
            this.ConvertersProvider = convertersProvider;

            this.RegisterProperties();
            this.MatchingMethodsProvider = CreateMatchingMethodsProvider();
        }

        protected abstract IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> GetMatchingMethods();
        protected virtual void RegisterProperties() { }

        protected abstract String GetDisplayText(TObj obj);
        protected abstract String GetName(TObj obj);
        protected abstract String GetHandle(TObj obj);
        protected abstract String GetKind(TObj obj);
        protected abstract String GetUniqueId(TObj obj);

        protected IValueConvertersProvider ConvertersProvider { get; }
        public IMatchingMethodsProvider MatchingMethodsProvider { get; }

        protected IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> ConcatMatchingMethods(
            IEnumerable<MatchingMethodsProvider<TObj>.MatchingMethod> enum1,
            params MatchingMethodsProvider<TObj>.MatchingMethod[] enum2)
        {
            return enum1.Concat(enum2);
        }

        private IMatchingMethodsProvider CreateMatchingMethodsProvider()
        {
            // A null from GetMatchingMethods skips ToArray through ?. instead of throwing; with no
            // methods the provider stays null.
            var matchingMethods = this.GetMatchingMethods()?.ToArray();
            if (!matchingMethods.IsNullOrEmpty())
            {
                return new MatchingMethodsProvider<TObj>(matchingMethods);
            }
            return null;
        }

        protected void RegisterProperty(IPropertyComparer<TObj> propertyComparer)
        {
            this.properties.Add(propertyComparer);
        }

        /// <summary>
        /// Uses default equality when comparer is null. A missing converter is looked up by value
        /// type from ConvertersProvider, and stays null when there is no provider.
        /// </summary>
        protected void RegisterProperty<TValue>(String name, Func<TObj, TValue> valueCreator, IEqualityComparer<TValue> comparer = null, IValueConverter<TValue> converter = null)
        {
            if (converter == null)
            {
                converter = this.ConvertersProvider?.GetConverter<TValue>();
            }
            this.RegisterProperty(new SimplePropertyComparer<TObj, TValue>(name, valueCreator, comparer, converter));
        }

        /// <summary>
        /// Nested-object properties delegate to whichever object comparer getPropertyComparer picks
        /// for the value, so a change inside the value is reported as one ObjectPropertyDifference.
        /// </summary>
        protected void RegisterProperty<TValue>(String displayText, Func<TObj, TValue> getPropertyValue, Func<TValue, IObjectComparer> getPropertyComparer)
        {
            this.RegisterProperty(new ObjectPropertyComparer<TObj, TValue>(displayText, getPropertyValue, getPropertyComparer));
        }

        protected virtual IEnumerable<PropertyDifference> CompareProperties(TObj obj1, TObj obj2, IComparisonContext context)
        {
            // Comparers run in registration order; null results mean no change and are dropped,
            // and ToArray makes each comparer run exactly once.
            return this.properties.Select(p => p.Compare(obj1, obj2, context)).Where(d => d != null).ToArray();
        }

        protected virtual IEnumerable<CollectionPropertyDifference> CompareItems(TObj obj1, TObj obj2, IComparisonContext context)
        {
            return Enumerable.Empty<CollectionPropertyDifference>();
        }

        /// <summary>
        /// The collection difference is created through the ref argument only when the first
        /// non-null item arrives, so a collection with no changed items stays null.
        /// </summary>
        protected void AddCollectionPropertyDifference(ref CollectionPropertyDifference property, ObjectDifference difference, String propertyName)
        {
            if (difference == null)
            {
                return;
            }
            if (property == null)
            {
                property = new CollectionPropertyDifference(propertyName);
            }
            property.AddItem(difference);
        }

        private ObjectDifference Compare(TObj obj1, TObj obj2, IComparisonContext context)
        {
            // Both sides null is rejected; exactly one null means the object exists on one side
            // only.
            if (obj1 == null && obj2 == null)
            {
                throw new ArgumentNullException($"{nameof(TObj)} {nameof(obj1)}, {nameof(TObj)} {nameof(obj2)}");
            }
            // Identity strings come from obj2 when present, so Added and Updated describe the
            // second object and Removed the first.
            TObj anyObj = obj2 != null ? obj2 : obj1;
            Func<ChangesKind, ObjectDifference> createDifference =
                (changesKind) => new ObjectDifference(GetDisplayText(anyObj), GetName(anyObj), GetHandle(anyObj), GetKind(anyObj), changesKind);


            if (obj1 == null && obj2 != null)
            {
                return createDifference(ChangesKind.Added);
            }
            if (obj1 != null && obj2 == null)
            {
                return createDifference(ChangesKind.Removed);
            }
            var propertyDifs = this.CompareProperties(obj1, obj2, context).ToArray();
            var collectionDifs = this.CompareItems(obj1, obj2, context).ToArray();

            // Null signals an unchanged pair; this method never returns a NotChanged difference.
            if (!propertyDifs.Any() && !collectionDifs.Any())
            {
                return null;
            }

            var dif = createDifference(ChangesKind.Updated);
            dif.AddDifferences(propertyDifs);
            dif.AddDifferences(collectionDifs);
            return dif;
        }

        #region IObjectComparer methods
        /// <summary>
        /// A non-null argument that is not a TObj throws InvalidCastException.
        /// </summary>
        public ObjectDifference Compare(object obj1, object obj2, IComparisonContext context) => this.Compare((TObj)obj1, (TObj)obj2, context);
        String IObjectComparer.GetDisplayText(object obj) => this.GetDisplayText((TObj)obj);
        String IObjectComparer.GetName(object obj) => this.GetName((TObj)obj);
        String IObjectComparer.GetHandle(object obj) => this.GetHandle((TObj)obj);
        String IObjectComparer.GetKind(object obj) => this.GetKind((TObj)obj);
        public String GetUniqueId(object obj) => this.GetUniqueId((TObj)obj);
        #endregion
    }
}
