/*
 * Exposes one connection point connector to group editing by wrapping a
 * SchHarnessConnectionPointConnectorData and forwarding names, pins and selection to it. Changing
 * the connector removes this wrapper's connection from the owning
 * SchHarnessLayoutConnectionPointDataObject, switches the data, then re-adds it at the index it
 * had. The combo box offers only connectors not taken by another wrapper. Pin checkbox changes
 * stay local until the picker's closed command flushes them to the domain.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnectionPointConnector;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector
{
    /// <summary>
    /// dataObject must be a SchHarnessLayoutConnectionPointDataObject, because ConnectorId and
    /// AvailableConnectors cast it to that type.
    /// </summary>
    public class SchHarnessConnectionPointConnectorWrapper : BaseExtrernalInterfaceWrapper, ISchHarnessConnectionPointConnector
    {
        private readonly IWrapperGroupEditDataObject<SchHarnessConnectionPointConnectorWrapper> dataObject;
        private ICommand selectingComponentPinsForConnectionPointComboBoxClosedCommand;

        public SchHarnessConnectionPointConnectorWrapper(object wrappedObject, IWrapperGroupEditDataObject<SchHarnessConnectionPointConnectorWrapper> dataObject)
            : base(wrappedObject)
        {
            this.dataObject = dataObject;
            // For group editing this wrapper stands only for itself.
            Wrappers = new SchHarnessConnectionPointConnectorWrapper[] { this };
        }

        public override string ToString()
        {
            // Shows EmptyValue when nothing is wrapped, since Connector would then be null.
            return WrappedObject != null ? Connector.ConnectorName : EmptyValue;
        }

        public void AssignPinsToConnector() => Connector.AssignPinsToConnector();

        public void NotifyPropertiesChanged() => NotifyPropertyChanged(nameof(ConnectorName));

        public void Remove() => dataObject.RemoveWrapper(this);
        public IEnumerable<ISchHarnessConnectionPointConnector> Wrappers { get; }

        public string ConnectorName => Connector.ConnectorName;

        public string ConnectorId
        {
            get => Connector.ConnectorId;
            set
            {
                if (string.Equals(ConnectorId, value))
                    return;

                // Delete comes first so the old id is no longer counted as assigned. The index it
                // returns is passed back to AddConnection, so the entry keeps its position in the
                // list.
                var previousIndexWhereWasConnected = ((SchHarnessLayoutConnectionPointDataObject)dataObject).DeleteConnection(this);
                // The new id must be one of those loaded by the data's AvailableConnectors.
                Connector.SetConnector(value);
                ((SchHarnessLayoutConnectionPointDataObject)dataObject).AddConnection(this, previousIndexWhereWasConnected);
            }
        }

        public IReadOnlyList<SchHarnessConnectionPointConnectorData> AvailableConnectors
        {
            get
            {
                var alreadyAssignedConnectorIds = ((SchHarnessLayoutConnectionPointDataObject)dataObject).GetAlreadyAssignedConnectorIds();
                var allPossibleConnectors = Connector.AvailableConnectors();
                var notAlreadyAssignedConnectors = new List<SchHarnessConnectionPointConnectorData>();

                foreach (var connector in allPossibleConnectors)
                {
                    var connectorId = connector.ConnectorId;

                    // Keeps candidates that no other wrapper uses, plus this wrapper's current
                    // one. With A and B assigned and this wrapper on A, candidates A, B and C give
                    // A and C.
                    if (alreadyAssignedConnectorIds.All(id => !string.Equals(id, connectorId)) || string.Equals(connectorId, ConnectorId))
                        notAlreadyAssignedConnectors.Add(connector);
                }

                return notAlreadyAssignedConnectors;
            }
        }

        /// <summary>
        /// Throws InvalidCastException if the wrapped object is not a
        /// SchHarnessConnectionPointConnectorData.
        /// </summary>
        private SchHarnessConnectionPointConnectorData Connector => (SchHarnessConnectionPointConnectorData)WrappedObject;

        public bool SelectedPinsEnabled => Connector.ConnectedPinsEnabled;
        public string SelectedPins => Connector.ConnectedPins;
        public IReadOnlyList<SchHarnessConnectionPointConnectorPinData> Pins => Connector.Pins;
        public SchHarnessConnectionPointConnectorPinDataPretender SelectAllPins => Connector.SelectAllPinSurrogate;
        /// <summary>
        /// The command is created on first use and then reused.
        /// </summary>
        public ICommand SelectingComponentPinsForConnectionPointComboBoxClosedCommand => selectingComponentPinsForConnectionPointComboBoxClosedCommand ??= new SimpleCommand(SelectingComponentPinsForConnectionPointComboBoxClosed);

        /// <summary>
        /// When the pin picker closes, the rows' selection is written into the connection data in
        /// one InvokeDomainMethod call.
        /// </summary>
        private void SelectingComponentPinsForConnectionPointComboBoxClosed() => Connector.FlushPinSelection();
    }

    /// <summary>
    /// Group-edit collection of connector wrappers built from the given data objects; it adds
    /// nothing to its base.
    /// </summary>
    public class SchHarnessConnectionPointConnectorWrapperCollection : SchViewModelWrapperGroupEditCollection<ISchHarnessConnectionPointConnector>
    {
        public SchHarnessConnectionPointConnectorWrapperCollection(IEnumerable<IDataObject> dataObjects)
            : base(dataObjects)
        {
        }
    }
}
