/*
 * Chooses the name-cell template for a parameter row in edit mode: locked parameters keep a
 * display template keyed as in DisplayNameTemplateSelector, and all others get
 * "ParameterNameEditTemplate".
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Melnotro.Designer.InteractiveProperties.Common.Views.Controls;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Views;

namespace InteractiveProperties.Providers.SCH.Views.TemplateSelectors.ParameterGrid
{
    public class EditNameTemplateSelector : NameTemplateSelector
    {
        const string DefaultDisplayTemplateName = "ParameterNameDisplayTemplate";
        const string DefaultEditTemplateName = "ParameterNameEditTemplate";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var param = item as ISchParameter;
            var element = container as FrameworkElement;
            if (param == null || element == null)
                return base.SelectTemplate(item, container);

            // A locked name gets "LockedParameterNameDisplayTemplate", or
            // "LockedNavigatableParameterNameDisplayTemplate" when the data context of the
            // DataGridEx returned by TryFindParent is an INavigableViewModel that can navigate.
            if (param.Locked)
            {
                var templateNamePath = new StringBuilder();
                templateNamePath.Append("Locked");

                var parentControl = TryFindParent<DataGridEx>(container);
                if ((parentControl?.DataContext as INavigableViewModel)?.CanNavigateToObject == true)
                    templateNamePath.Append("Navigatable");

                templateNamePath.Append(DefaultDisplayTemplateName);
                return element.TryFindResource(templateNamePath.ToString()) as DataTemplate;
            }

            // Unlocked parameters get the edit template whatever the navigation state.
            return element.TryFindResource(DefaultEditTemplateName) as DataTemplate;
        }
    }

}
