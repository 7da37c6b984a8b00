/*
 * Carries the pair of view models involved in a variant value change, the variant and the specific
 * variant part, both fixed at construction and read-only.
 */
using System;
using Melnotro.VariantManager.UI.ViewModels.Common;
using Melnotro.VariantManager.UI.ViewModels.Variants;

namespace Melnotro.VariantManager.UI.ViewModels.EventArgs
{
    public class VariantValueChangedEventArgs
    {
        public VariantValueChangedEventArgs(VariantViewModel variantViewModel, VariantPartViewModel variantPartViewModel)
        {
            VariantViewModel = variantViewModel;
            VariantPartViewModel = variantPartViewModel;
        }

        public VariantViewModel VariantViewModel { get; }

        public VariantPartViewModel VariantPartViewModel { get; }
    }
}
