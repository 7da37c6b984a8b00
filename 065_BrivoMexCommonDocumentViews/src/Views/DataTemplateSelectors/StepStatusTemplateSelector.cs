/*
 * Maps the Unknown, NeedFixes and Done step statuses to their cached templates. Any other value,
 * or a container that is not a framework element, gets the base selector's result.
 */
using System.Windows;

using BrivoMex.Common.DocumentViews.Models;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class StepStatusTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement != null)
            {
                switch (item)
                {
                    case StepStatus.Unknown:
                        return TryGetDataTemplate("StepUnknownStatus", frameworkElement);

                    case StepStatus.NeedFixes:
                        return TryGetDataTemplate("StepNeedFixesStatus", frameworkElement);

                    case StepStatus.Done:
                        return TryGetDataTemplate("StepDoneStatus", frameworkElement);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
