/*
 * Maps each of the four AutoAssignState values to its own cached status template. Any other item,
 * or a container that is not a framework element, gets the base selector's result.
 */
using System.Windows;

using BrivoMex.Common.DocumentViews.ViewModels.Verification;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class ComponentCheckAutoAssignStatusTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement != null)
            {
                // The constant patterns match only boxed AutoAssignState values, so items of other
                // types skip every case and fall through to the base call.
                switch (item)
                {
                    case AutoAssignState.None:
                        return TryGetDataTemplate("ComponentCheckAutoAssignStatusNone", frameworkElement);

                    case AutoAssignState.Waiting:
                        return TryGetDataTemplate("ComponentCheckAutoAssignStatusWaiting", frameworkElement);

                    case AutoAssignState.InProgress:
                        return TryGetDataTemplate("ComponentCheckAutoAssignStatusInProgress", frameworkElement);

                    case AutoAssignState.Failed:
                        return TryGetDataTemplate("ComponentCheckAutoAssignStatusFailed", frameworkElement);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
