/*
 * Chooses an icon template per component check type. MissingModels shows the error icon and
 * AutoAssignedModels shows the ok icon. Every other ComponentCheckType shows the warning icon, and
 * non-ComponentCheckType items get the base result.
 */
using System.Windows;

using BrivoMex.Common.DocumentViews.Models.Verification;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class ComponentCheckIconTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            // The type check keeps the default branch below from handing the warning icon to items
            // that are not check types.
            if (frameworkElement != null && item is ComponentCheckType)
            {
                switch (item)
                {
                    case ComponentCheckType.MissingModels:
                        return TryGetDataTemplate("ComponentCheckIconError", frameworkElement);

                    case ComponentCheckType.AutoAssignedModels:
                        return TryGetDataTemplate("ComponentCheckIconOk", frameworkElement);

                    default:
                        return TryGetDataTemplate("ComponentCheckIconWarning", frameworkElement);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
