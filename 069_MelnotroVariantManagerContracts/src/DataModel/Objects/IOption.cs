/*
 * An option with a name, a variation kind and a change event.
 */
using System;
using Melnotro.VariantManager.Contracts.DataModel.Enums;
using Melnotro.VariantManager.Contracts.EventArgs;

namespace Melnotro.VariantManager.Contracts.DataModel.Objects
{
    public interface IOption
    {
        string Name { get; }
        GroupVariationKind VariationKind { get; }

        event EventHandler<OptionValueChangedEventArgs> ValuesChanged;
        /// <summary>
        /// Takes the same group component and variant part pair that OptionValueChangedEventArgs
        /// carries to ValuesChanged handlers.
        /// </summary>
        void OnValuesChanged(IGroupComponent variantComponent, IVariantPart newValue);
    }
}
