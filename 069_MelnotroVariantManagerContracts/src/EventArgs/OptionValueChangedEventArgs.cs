/*
 * Passes a group component and its new variant part to ValuesChanged handlers.
 */
using Melnotro.VariantManager.Contracts.DataModel.Objects;

namespace Melnotro.VariantManager.Contracts.EventArgs
{
    public class OptionValueChangedEventArgs
    {
        /// <summary>
        /// Both values are stored as given, with no null check, and can be replaced later.
        /// </summary>
        public OptionValueChangedEventArgs(IGroupComponent groupComponent, IVariantPart variantPart)
        {
            VariantPart = variantPart;
            GroupComponent = groupComponent;
        }

        public IGroupComponent GroupComponent { get; set; }
        public IVariantPart VariantPart { get; set; }
    }
}
