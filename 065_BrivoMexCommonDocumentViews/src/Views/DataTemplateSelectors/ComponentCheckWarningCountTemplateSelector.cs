/*
 * Hides the warning count for the missing-models and both auto-assign check types and shows it for
 * every other ComponentCheckType. Non-ComponentCheckType items, and containers that are not
 * framework elements, get the base result.
 */
using System.Windows;

using BrivoMex.Common.DocumentViews.Models.Verification;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class ComponentCheckWarningCountTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement != null && item is ComponentCheckType)
            {
                switch (item)
                {
                    case ComponentCheckType.MissingModels:
                    case ComponentCheckType.AutoAssignedModels:
                    case ComponentCheckType.PartlyAutoAssignedModels:
                        return TryGetDataTemplate("ComponentCheckHideWarningCount", frameworkElement);

                    default:
                        return TryGetDataTemplate("ComponentCheckShowWarningCount", frameworkElement);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
