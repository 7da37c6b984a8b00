/*
 * Chooses the display template for a parameter's name cell by building a resource key from
 * optional "Locked" and "Navigatable" prefixes followed by "ParameterNameDisplayTemplate", then
 * looking it up from the container's resources.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.TemplateSelectors;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors.ParameterGrid
{
    public class DisplayNameTemplateSelector : NameTemplateSelector
    {
        const string DefaultTemplateName = "ParameterNameDisplayTemplate";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var param = item as ISchParameter;
            var element = container as FrameworkElement;
            // Items that are not parameters, or containers that cannot look up resources, fall
            // back to the base selector.
            if (param == null || element == null)
                return base.SelectTemplate(item, container);

            var templateNamePath = new StringBuilder();
            
            if (param.Locked)
                templateNamePath.Append("Locked");

            // Add Navigate button
            var parentControl = TryFindParent<DataGridEx>(container);
            // The "== true" comparison treats a missing DataGridEx, or a data context that is not
            // an INavigableViewModel, as not navigable.
            if ((parentControl?.DataContext as INavigableViewModel)?.CanNavigateToObject == true)
                templateNamePath.Append("Navigatable");
            
            templateNamePath.Append(DefaultTemplateName);
            // Prefix order matters: a locked, navigable parameter looks up
            // "LockedNavigatableParameterNameDisplayTemplate"; a missing resource or a
            // non-template resource yields null.
            return element.TryFindResource(templateNamePath.ToString()) as DataTemplate;
        }
    }
}
