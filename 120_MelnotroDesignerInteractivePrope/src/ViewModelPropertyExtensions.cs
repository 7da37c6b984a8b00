/*
 * Helpers that treat a property as wrapper-defined when its declared type is assignable to
 * IWrapperDefinedValue.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public static class ViewModelPropertyExtensions
    {
        public static IWrapperDefinedValue GetValueAsWrapperDefinedValue(this IViewModelProperty property)
        {
            // Other properties return null without reading Value, so their getter delegate is not
            // called.
            if (IsWrapperDefinedValueProperty(property))
            {
                return property.Value as IWrapperDefinedValue;
            }

            return null;
        }

        public static bool IsWrapperDefinedValueProperty(this IViewModelProperty property)
        {
            return typeof(IWrapperDefinedValue).IsAssignableFrom(property.PropertyType);
        }
    }
}
