/*
 * Base class for PCB converters. The general IValueConverter entry point accepts any
 * IComparisonContext but forwards only IPcbComparisonContext to the typed overload that subclasses
 * implement.
 */
using System;
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Pcb.Context;

namespace Melnotro.Comparison.Pcb.Converters
{
    abstract class PcbValueConverter<T> : IValueConverter<T>
    {
        public abstract string ToString(T value, IPcbComparisonContext context);

        public string ToString(T value, IComparisonContext context)
        {
            // Any other context, null included, ends in the exception, because the typed overloads
            // read LengthUnit from it.
            var pcbComparisonContext = context as IPcbComparisonContext;
            if (pcbComparisonContext != null)
            {
                return ToString(value, pcbComparisonContext);
            }
            throw new Exception("Only PCB context is supported in PCB value converters");
        }
    }
}
