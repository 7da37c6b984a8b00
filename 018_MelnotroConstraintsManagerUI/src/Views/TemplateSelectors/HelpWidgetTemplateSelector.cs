/*
 * Picks the help widget template for a ConstraintsViewType: AdvancedHelpWidget for Advanced and
 * DesignHelpWidget for every other value.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.ConstraintsManager.UI.Models;

namespace Melnotro.ConstraintsManager.UI.Views.TemplateSelectors
{
    public class HelpWidgetTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            if (item is ConstraintsViewType viewType && element != null)
            {
                return viewType == ConstraintsViewType.Advanced
                    ? element.TryFindResource("AdvancedHelpWidget") as DataTemplate
                    : element.TryFindResource("DesignHelpWidget") as DataTemplate;
            }

            // Other items, or a container that is not a FrameworkElement, go to the base selector,
            // which returns null.
            return base.SelectTemplate(item, container);
        }
    }
}
