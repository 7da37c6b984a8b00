/*
 * Returns the "SchComponentPinEditableCellTemplate" resource for every item when the container is
 * a FrameworkElement, otherwise null; FindResource throws if the key cannot be resolved.
 */
using System.Windows;
using System.Windows.Controls;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors;

public class PinNameCellDataTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        if (container is FrameworkElement element)
            return element.FindResource("SchComponentPinEditableCellTemplate") as DataTemplate;
        return null;
    }
}
