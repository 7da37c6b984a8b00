/*
 * Chooses the icon template for a variant component by its Kind. It requests
 * ComponentIconDataTemplate or GroupIconDataTemplate through TryGetDataTemplate, passing the
 * container element.
 */
using System.Windows;
using System.Windows.Controls;
using Melnotro.VariantManager.UI.Models.Enums;
using Melnotro.VariantManager.UI.ViewModels.Variants;

namespace Melnotro.VariantManager.UI.ContentTemplateSelector
{
    public class ComponentIconTemplateSelector : BaseDataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container is FrameworkElement element)
            {
                if (item is BaseVariantComponent variantComponent)
                {
                    switch (variantComponent.Kind)
                    {
                        case VariantComponentKind.Component:
                            return TryGetDataTemplate(element, "ComponentIconDataTemplate");
                        case VariantComponentKind.Group:
                            return TryGetDataTemplate(element, "GroupIconDataTemplate");
                    }
                }
            }

            // Reached when the container is not a FrameworkElement, when the item is not a
            // BaseVariantComponent, or when its Kind matches neither case.
            return base.SelectTemplate(item, container);
        }
    }
}
