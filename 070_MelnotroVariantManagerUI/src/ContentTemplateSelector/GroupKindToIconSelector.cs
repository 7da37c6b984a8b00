/*
 * Selects an icon template for a GroupKind value. Three known kinds map to fixed resource keys,
 * and every other kind maps to an undefined icon, with lookups going through the name-keyed cache
 * in BaseDataTemplateSelector.
 */
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.VariantManager.UI.ContentTemplateSelector {
    internal class GroupKindToIconSelector : BaseDataTemplateSelector {
        #region Methods 

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if (container is FrameworkElement element && item is GroupKind groupKind) {
                switch (groupKind) {
                    case GroupKind.Schematic:
                        return TryGetDataTemplate(element, "SchematicIconDataTemplate");
                    case GroupKind.SheetSymbol:
                        return TryGetDataTemplate(element, "SheetSymbolIconDataTemplate");
                    case GroupKind.ComponentClass:
                        return TryGetDataTemplate(element, "ComponentClassIconDataTemplate");
                    // Also covers any other enum member and any out-of-range integer cast to
                    // GroupKind.
                    default:
                        return TryGetDataTemplate(element, "UndefinedIconDataTemplate");
                }
            }

            // Reached only when the container is not a FrameworkElement or the item is not a boxed
            // GroupKind.
            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
