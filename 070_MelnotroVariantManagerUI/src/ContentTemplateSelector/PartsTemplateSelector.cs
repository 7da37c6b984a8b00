/*
 * Chooses the row template for a parts list by the item's runtime type. A variant part is matched
 * by its variation kind and predefined flag, and a group option by its group variation kind. Any
 * combination with no matching case falls through to the base DataTemplateSelector, and templates
 * that are found are cached by key in the shared static cache.
 */
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Melnotro.VariantManager.UI.ViewModels.Groups;
using System.Windows;
using System.Windows.Controls;

namespace Melnotro.VariantManager.UI.ContentTemplateSelector {
    internal class PartsTemplateSelector : BaseDataTemplateSelector
    {
        #region Methods 

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if (container is FrameworkElement element)
            {
                switch (item)
                {
                    case VariantPartViewModel variantPart:
                        switch (variantPart.Kind)
                        {
                            case VariationKind.NotFitted:
                                return TryGetDataTemplate(element, "NotFittedPartItemTemplate");
                            case VariationKind.Fitted:
                                return TryGetDataTemplate(element, "FittedPartItemTemplate");
                            // An alternate part gets one of two keys, predefined or custom, and
                            // the single lookup below serves both.
                            case VariationKind.Alternate:
                                string key;
                                if (variantPart.IsPredefined)
                                    key = "AlternatePartItemTemplate";
                                else
                                    key = "CustomAlternatePartItemTemplate";
                                

                                return TryGetDataTemplate(element, key);
                        }

                        // A variant part whose Kind matches none of the three cases leaves the
                        // inner switch and ends at the base selector.
                        break;
                    case GroupOptionViewModel group:
                        switch (group.VariationKind)
                        {
                            // A fitted group reuses the fitted part key, so both kinds of row
                            // share one cached template.
                            case GroupVariationKind.Fitted:
                                return TryGetDataTemplate(element, "FittedPartItemTemplate");
                            case GroupVariationKind.Custom:
                                return TryGetDataTemplate(element, "CustomGroupItemTemplate");
                        }
                        break;
                }
            }

            return base.SelectTemplate(item, container);
        }

        #endregion
    }
}
