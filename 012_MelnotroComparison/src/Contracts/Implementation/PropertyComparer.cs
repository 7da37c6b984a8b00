/*
 * Property comparers read one value from each object through a getter, and return a
 * PropertyDifference, or null when the values match. The simple variant compares with an equality
 * comparer and stores both values as strings. The object variant passes the two values to a nested
 * IObjectComparer chosen from the value itself.
 */
using System;
using System.Collections.Generic;

using Melnotro.Comparison.Contracts.Differences;

namespace Melnotro.Comparison.Contracts.Implementation
{
    public abstract class PropertyComparer<TObj, TProperty> : IPropertyComparer<TObj>
    {
        public PropertyComparer(String displayText, Func<TObj, TProperty> getPropertyValue)
        {
            this.DisplayText = displayText;
            this.GetPropertyValue = getPropertyValue;
        }

        public string DisplayText { get; }

        protected Func<TObj, TProperty> GetPropertyValue { get; }

        public abstract PropertyDifference Compare(TObj obj1, TObj obj2, IComparisonContext context);
    }

    public class SimplePropertyComparer<TObj, TProperty> : PropertyComparer<TObj, TProperty>
    {
        protected IEqualityComparer<TProperty> Comparer { get; }

        private readonly IValueConverter<TProperty> converter;

        public SimplePropertyComparer(String displayText, Func<TObj, TProperty> getPropertyValue, IEqualityComparer<TProperty> comparer = null, IValueConverter<TProperty> converter = null)
            : base(displayText, getPropertyValue)
        {
            // Falls back to default equality for TProperty when no comparer is given.
            this.Comparer = comparer ?? EqualityComparer<TProperty>.Default;
            this.converter = converter;
        }

        protected string ToString(TProperty value, IComparisonContext context)
        {
            // Without a converter the value's own ToString is used, and a null value becomes a
            // null string instead of throwing.
            if (this.converter == null)
            {
                return value?.ToString();
            }
            return this.converter.ToString(value, context);
        }

        public override PropertyDifference Compare(TObj obj1, TObj obj2, IComparisonContext context)
        {
            TProperty value1 = this.GetPropertyValue(obj1);
            TProperty value2 = this.GetPropertyValue(obj2);

            // Equal values give null, which CompareProperties filters out.
            if (this.Comparer.Equals(value1, value2))
            {
                return null;
            }

            // Values are stored in argument order: the first object's value, then the second
            // object's.
            return new SimplePropertyDifference(this.DisplayText, this.ToString(value1, context), this.ToString(value2, context));
        }
    }

    internal class ObjectPropertyComparer<TObj, TProperty> : PropertyComparer<TObj, TProperty>
    {
        private readonly Func<TProperty, IObjectComparer> getPropertyComparer;

        public ObjectPropertyComparer(String displayText, Func<TObj, TProperty> getPropertyValue, Func<TProperty, IObjectComparer> getPropertyComparer)
            : base (displayText, getPropertyValue)
        {
            this.getPropertyComparer = getPropertyComparer;
        }

        public override PropertyDifference Compare(TObj obj1, TObj obj2, IComparisonContext context)
        {
            TProperty value1 = this.GetPropertyValue(obj1);
            TProperty value2 = this.GetPropertyValue(obj2);
            // Both null counts as unchanged; if only one is null, the nested comparer reports it
            // as Added or Removed.
            if (value1 == null && value2 == null)
            {
                return null;
            }
            // The comparer is chosen from the second value when present, and from the first only
            // when the second is null.
            TProperty anyValue = value2 != null ? value2 : value1;
            ObjectDifference objectDif = this.getPropertyComparer(anyValue).Compare(value1, value2, context);
            if (objectDif != null)
            {
                return new ObjectPropertyDifference(this.DisplayText, objectDif);
            }
            return null;
        }
    }
}
