/*
 * Acts as the select-all row for a connector's pins: it has an empty id and name, starts
 * unselected, and forwards a user change to every pin at once.
 */
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector;


namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnectionPointConnector
{
    public class SchHarnessConnectionPointConnectorPinDataPretender : SchHarnessConnectionPointConnectorPinData
    {
        public SchHarnessConnectionPointConnectorPinDataPretender(SchHarnessConnectionPointConnectorData connectorData, string pinName) : base(connectorData, false, pinName, string.Empty)
        {
        }

        public override bool? IsSelected
        {
            get => isSelected;
            set
            {
                // Null becomes false, so clicking an indeterminate select-all clears all pins.
                value ??= false;

                if (isSelected.Equals(value))
                    return;

                isSelected = value;
                // SetAll updates pins through their bulk path, so AllSelectionChanged does not run
                // again and this row keeps the value just set.
                Owner.SetAll(isSelected.GetValueOrDefault());
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
