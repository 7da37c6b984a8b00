/*
 * Returns the "SchComponentPinCellEditTemplate" resource for every item when the container is a
 * FrameworkElement, otherwise null; FindResource throws if the key cannot be resolved.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors;

public class PinNameEditCellDataTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (container is FrameworkElement element)
            return element.FindResource("SchComponentPinCellEditTemplate") as DataTemplate;
        return null;
    }
}
