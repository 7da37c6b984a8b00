/*
 * Exposes one variant parameter for editing. Name and Value read from and write through to the
 * wrapped IVariantParameter. IsSelected is kept only in the wrapper.
 */
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.VM.Wrappers;
using Melnotro.VariantManager.Contracts.Integration;

namespace InteractiveProperties.Providers.VM.DataModel.Wrappers
{
    public class VariantParameterWrapper : BaseWrapper, IVariantParameterWrapper
    {
        public VariantParameterWrapper(object wrappedObject) : base(wrappedObject)
        {
            VariantParameter = wrappedObject as IVariantParameter;
        }

        private IVariantParameter VariantParameter { get; }

        public string Name
        {
            get => VariantParameter?.GetState_Name();
            set
            {
                // Blank or whitespace names are not written. Change is still raised, so a bound
                // editor re-reads the stored name and reverts.
                if (!string.Equals(Name, value) && !string.IsNullOrWhiteSpace(value))
                    VariantParameter?.SetState_Name(value);

                NotifyPropertyChanged(nameof(Name));
            }
        }

        public string Value
        {
            get => VariantParameter?.GetState_Value();
            set
            {
                // Unlike Name, an empty or whitespace value is written through.
                if (!string.Equals(Value, value))
                    VariantParameter?.SetState_Value(value);

                NotifyPropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Selection state stays in the wrapper only and is never passed to the underlying
        /// parameter.
        /// </summary>
        private bool isSelected;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        public void NotifyPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(Name));
            NotifyPropertyChanged(nameof(Value));
        }
    }
}
