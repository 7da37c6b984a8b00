/*
 * Chooses the data template for a document page template item: when the container is a
 * FrameworkElement, A365ExposureDocumentPageTemplate items get the exposure source description
 * template and all others get the document template description, both found by resource key
 * lookup.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors
{
    public class DocumentPageTemplateTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement != null)
            {
                if (item is A365ExposureDocumentPageTemplate)
                    return frameworkElement.FindResource("A365ExposureSourceDescriptionTemplate") as DataTemplate;
                else
                    return frameworkElement.FindResource("DocumentTemplateDescriptionTemplate") as DataTemplate;
            }
            // Containers that are not FrameworkElements cannot look up resources, so selection
            // falls back to the base class.
            return base.SelectTemplate(item, container);
        }
    }
}
