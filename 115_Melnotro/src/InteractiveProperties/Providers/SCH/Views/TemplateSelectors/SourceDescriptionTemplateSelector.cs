/*
 * Picks the source-description template: A365ExposureComponentInfo items get
 * "A365ExposureSourceDescriptionTemplate", other items get "SourceDescriptionTemplate", and
 * containers that are not FrameworkElements fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Edp.Interfaces.VaultService;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors
{
    public class SourceDescriptionTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element)
            {
                if (item is A365ExposureComponentInfo)
                    return element.FindResource("A365ExposureSourceDescriptionTemplate") as DataTemplate;
                // Null items also land here, since the type test fails for null.
                return element.FindResource("SourceDescriptionTemplate") as DataTemplate;
            }
            return base.SelectTemplate(item, container);
        }
    }
}
