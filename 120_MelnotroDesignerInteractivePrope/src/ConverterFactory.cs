/*
 * Maps converter names to converter types and builds a converter for a view model property from
 * the name in its ConverterTypeAttribute. The constructor seeds six built-in names and providers
 * can add more. GetConverterForProperty looks the name up and creates a new instance on each call.
 */
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using System.Linq;
using System.Reflection;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    internal class ConverterFactory : IConverterFactory
    {
        private readonly ValueConverterRegistry converterTypes = new ValueConverterRegistry();

        public ConverterFactory()
        {
            // Attributes must use these keys, and some keys differ from the type name:
            // "DoubleConverter" maps to DoubleValueConverter.
            converterTypes.Add("DoubleConverter", typeof(DoubleValueConverter));
            converterTypes.Add(nameof(OpacityValueConverter), typeof(OpacityValueConverter));
            converterTypes.Add("DoublePercentageConverter", typeof(DoublePercentageConvertor));
            converterTypes.Add(nameof(SmartNumericDoubleConverter), typeof(SmartNumericDoubleConverter));
            converterTypes.Add(nameof(ScaleValueConverter), typeof(ScaleValueConverter));
            converterTypes.Add(nameof(RationValueConverter), typeof(RationValueConverter));
        }

        public void AddProviderConverters(IPropertyProvider provider)
        {
            foreach (var keyValue in provider.GetValueConverterRegistry())
            {
                // An existing name keeps its type, so built-ins and earlier providers win over a
                // later provider's entry with the same name.
                if (!converterTypes.ContainsKey(keyValue.Key))
                {
                    converterTypes.Add(keyValue.Key, keyValue.Value);
                }
            }
        }

        public IPresenterValueConverter GetConverterForProperty(PropertyInfo propertyInfo)
        {
            // Only attributes declared directly on the property count, and the first one found is
            // used.
            var attribute = propertyInfo.GetCustomAttributes(typeof(ConverterTypeAttribute), false)
                .FirstOrDefault() as ConverterTypeAttribute;
            if (attribute == null)
            {
                return null;
            }

            if (!converterTypes.TryGetValue(attribute.ConverterName, out var converterType))
            {
                // This is invalid attribute converter name exception should be thrown here;
                throw new System.ApplicationException($"Unknown converter {attribute.ConverterName}");
            }

            return System.Activator.CreateInstance(converterType) as IPresenterValueConverter;
        }
    }
}
