/*
 * Holds one pin row in a connector's pin picker with a nullable selection, and tells the owning
 * connector data when the user changes it. Three write paths differ only in whether null is
 * allowed and whether the owner is told. That split lets the owner set rows without its own
 * callback re-entering.
 */
using Melnotro.Controls.Wpf;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnectionPointConnector
{
    public class SchHarnessConnectionPointConnectorPinData : NotifyPropertyChangedBase
    {
        protected readonly SchHarnessConnectionPointConnectorData Owner;
        /// <summary>
        /// Null is the indeterminate state; only InternalSetSelected can store it.
        /// </summary>
        protected bool? isSelected;

        public SchHarnessConnectionPointConnectorPinData(SchHarnessConnectionPointConnectorData owner, bool isSelected, string pinName, string uniqueId)
        {
            Owner = owner;
            PinId = uniqueId;
            this.isSelected = isSelected;
            PinName = pinName;
        }

        /// <summary>
        /// Used by the owner to set the tri-state without calling back into it; raises
        /// PropertyChanged only on a real change.
        /// </summary>
        public virtual void InternalSetSelected(bool? value)
        {
            if (isSelected.Equals(value))
                return;

            isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }

        public virtual bool? IsSelected
        {
            get => isSelected;
            set
            {
                // Null from the UI is stored as false, so ordinary pins never end up
                // indeterminate.
                value ??= false;

                if (isSelected.Equals(value))
                    return;

                isSelected = value;
                // The owner recomputes the select-all state before this row raises
                // PropertyChanged.
                Owner.AllSelectionChanged();
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Bulk path for SetAll. Takes only true or false and skips the owner callback, so a
        /// select-all does not recompute the aggregate once per pin.
        /// </summary>
        public void InternalSetSelectedInBunch(bool value)
        {
            if (isSelected.Equals(value))
                return;

            isSelected = value;
            OnPropertyChanged(nameof(IsSelected));
        }

        public string PinId { get; }
        public string PinName { get; }
    }
}
