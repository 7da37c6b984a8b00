/*
 * Picks a DataTemplate for a StackupLayerPropertyWrapper from its property metadata.
 * SelectTemplateKey maps the metadata to one of the LayerPropertyResourceKeys, and
 * SelectTemplateCore looks that key up from the container element.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Melnotro.Data.Dimensional;
using Melnotro.ExtensibleLibraries;

using Melnotro.Designer.InteractiveProperties.Providers.Lsm.DataModel.Wrappers;

namespace Melnotro.Designer.InteractiveProperties.Providers.Lsm.Views.Controls
{
    public class LayerPropertyTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            StackupLayerPropertyWrapper layerPropertyWrapper = item as StackupLayerPropertyWrapper;
            // An item that is not a wrapper yields null metadata and therefore the empty template.
            return SelectTemplateCore(layerPropertyWrapper?.Metadata, container);
        }

        protected virtual DataTemplate SelectTemplateCore(IPropertyMetadata property, DependencyObject container)
        {
            var key = property == null
            ? LayerPropertyResourceKeys.EmptyTemplate
            : SelectTemplateKey(property) ?? LayerPropertyResourceKeys.EmptyTemplate;
            // The container must be a FrameworkElement or the cast throws, and FindResource throws
            // when the key resolves to no resource. The ?? above lets an override of
            // SelectTemplateKey return null and still get EmptyTemplate.
            return (DataTemplate)((FrameworkElement)container).FindResource(key);
        }

        protected virtual ComponentResourceKey SelectTemplateKey(IPropertyMetadata property)
        {
            ComponentResourceKey key = LayerPropertyResourceKeys.DefaultTemplate;

            // The checks run in this order and the first hit wins. For example, a bool property
            // whose metadata also has an ExtensibleTypeId gets EntityValueTemplate, not
            // BoolTemplate.
            if (typeof(IDimValue).IsAssignableFrom(property.PropertyType))
            {
                key = LayerPropertyResourceKeys.DimValueTemplate;
            }
            else if (property.ExtensibleTypeId != null)
            {
                key = LayerPropertyResourceKeys.EntityValueTemplate;
            }
            else if(property.PropertyType == typeof(DateTime))
            {
                key = LayerPropertyResourceKeys.DateTemplate;
            }
            else if(property.PropertyType == typeof(bool))
            {
                key = LayerPropertyResourceKeys.BoolTemplate;
            }
            else if (property.PropertyType == typeof(System.Windows.Media.Color))
            {
                key = LayerPropertyResourceKeys.ColorTemplate;
            }
            else if (property.PropertyType.IsEnum)
            {
                key = LayerPropertyResourceKeys.ClrEnumTemplate;
            }
            else if(property.IsEnum)
            {
                key = LayerPropertyResourceKeys.EnumTemplate;
            }

            return key;
        }
    }
}
