/*
 * Chooses the detail template for a component check type. Unknown and MissingModels each have
 * their own template. Six other types, including both auto-assign types, share the
 * unsupported-models template. Any unlisted value, or any non-framework-element container, gets
 * the base selector's result.
 */
using System.Windows;

using BrivoMex.Common.DocumentViews.Models.Verification;

namespace BrivoMex.Common.DocumentViews.Views.DataTemplateSelectors
{
    public class ComponentCheckTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var frameworkElement = container as FrameworkElement;
            if (frameworkElement != null)
            {
                // Enum members missing from these cases return no cached template and fall to the
                // base call.
                switch (item)
                {
                    case ComponentCheckType.Unknown:
                        return TryGetDataTemplate("ComponentCheckTypeUnknown", frameworkElement);

                    case ComponentCheckType.MissingModels:
                        return TryGetDataTemplate("ComponentCheckTypeMissingModels", frameworkElement);

                    case ComponentCheckType.UnsupportedModels:
                    case ComponentCheckType.ModelSyntaxErrors:
                    case ComponentCheckType.ModelFileErrors:
                    case ComponentCheckType.ComponentPinMappingErrors:
                    case ComponentCheckType.AutoAssignedModels:
                    case ComponentCheckType.PartlyAutoAssignedModels:
                        return TryGetDataTemplate("ComponentCheckTypeUnsupportedModels", frameworkElement);
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
