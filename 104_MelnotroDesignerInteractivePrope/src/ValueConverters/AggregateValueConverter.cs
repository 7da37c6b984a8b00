/*
 * Runs a value through a fixed sequence of converters, with each converter receiving the previous
 * output and the same parameter.
 */
using System;
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters
{
    /// <summary>
    /// Applies a chain of value converters in sequence
    /// </summary>
    public class AggregateValueConverter : IPostprocessValueConverter
    {
        private readonly IPostprocessValueConverter[] converters;

        public AggregateValueConverter(params IPostprocessValueConverter[] converters)
        {
            // A params call with no arguments yields an empty array, not null, so only an explicit
            // null is rejected.
            if (converters == null)
            {
                throw new ArgumentNullException("converters");
            }
            this.converters = converters;
        }

        public object Convert(object value, object parameter)
        {
            object result = value;
            // With converters A then B the result is B(A(value)); an empty array returns value
            // unchanged.
            foreach (var converter in converters)
            {
                result = converter.Convert(result, parameter);
            }
            return result;
        }
    }
}
