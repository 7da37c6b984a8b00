/*
 * Combines an array of boxed values into one total or one maximum, skipping elements of any other
 * type.
 */
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public static class NetHolderPrimitiveHelper
    {
        public static double SummarizeDoubles(this object[] values)
        {
            double sum = 0;
            // OfType drops nulls and non-double items. A single NaN makes the whole result NaN,
            // and an empty or all-skipped array gives 0.
            foreach (double v in values.OfType<double>())
            {
                if (double.IsNaN(v))
                {
                    return double.NaN;
                }

                sum += v;
            }

            return sum;
        }

        public static double MaximizeDoubles(object[] values)
        {
            // The maximum starts at 0, so if every value is negative the result is 0 rather than
            // the largest negative value.
            double maximum = 0;
            foreach (double v in values.OfType<double>())
            {
                if (double.IsNaN(v))
                {
                    return double.NaN;
                }

                if (v > maximum)
                    maximum = v;
            }

            return maximum;
        }

        public static long SummarizeLongs(this object[] values)
        {
            long sum = 0;
            foreach (SmartNumericValue<long> v in values.OfType<SmartNumericValue<long>>())
            {
                // long.MaxValue is returned at once instead of being added. Example: values
                // converting to 5, MaxValue and 7 return MaxValue.
                if ((long)v == long.MaxValue)
                {
                    return long.MaxValue;
                }

                sum += (long)v;
            }

            return sum;
        }
    }
}
