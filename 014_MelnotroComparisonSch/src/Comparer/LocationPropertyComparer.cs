/*
 * Reports a location change only when the X/Y offset between the two values differs from the
 * offset last stored in the shared comparison context, then stores the new offset there.
 */
using System;
using rt_basic;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Differences;
using Melnotro.Comparison.Contracts.Implementation;
using Melnotro.Comparison.Sch.Context;

namespace Melnotro.Comparison.Sch.Comparer
{
    internal class LocationPropertyComparer<TObj> : SimplePropertyComparer<TObj, TLocation>
    {
        public LocationPropertyComparer(string displayText, Func<TObj, TLocation> getPropertyValue, IValueConverter<TLocation> converter) : base(displayText, getPropertyValue, null, converter)
        {
        }

        public override PropertyDifference Compare(TObj obj1, TObj obj2, IComparisonContext context)
        {
            var value1 = GetPropertyValue(obj1);
            var value2 = GetPropertyValue(obj2);

            var deltaX = value2.X - value1.X;
            var deltaY = value2.Y - value1.Y;

            // Throws if the context passed in is not a SchComparisonContext.
            var comparisonContext = (SchComparisonContext)context;
            // Example: (100,200) to (110,200) gives (10,0); if the previously compared object also
            // moved by (10,0), null is returned and no difference is listed.
            if (deltaX == comparisonContext.LocationDeltaX && deltaY == comparisonContext.LocationDeltaY)
                return null;

            comparisonContext.LocationDeltaX = deltaX;
            comparisonContext.LocationDeltaY = deltaY;

            return new SimplePropertyDifference(DisplayText, ToString(value1, context),
                                                ToString(value2, context));
        }
    }
}
