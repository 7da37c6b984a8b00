/*
 * Holds the connector chosen for one harness connection point, plus the list of that connector's
 * visible pins with their selection. Changing ConnectorId rebuilds the pin rows and a fresh
 * select-all surrogate; pins are marked selected from connectedPins at that moment. Pin selection
 * lives only in these rows until AssignPinsToConnector or FlushPinSelection writes it into
 * connectorData, inside the owner's InvokeDomainMethod. AllSelectionChanged keeps the surrogate's
 * tri-state in step with the rows.
 */
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Dxp.Classes;
using Melnotro.Edp.Interfaces.Extensions;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnectionPointConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using Rt_Schematic;
using InteractiveProperties.Providers.Harness.DataModel.Properties;

namespace InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessConnector
{
    public partial class SchHarnessConnectionPointConnectorData
    {
        /// <summary>
        /// Supplies InvokeDomainMethod, so pin writes to connectorData run through the owning data
        /// object.
        /// </summary>
        private readonly IWrapperGroupEditDataObject<SchHarnessConnectionPointConnectorWrapper> ownerConnectionPoint;
        private readonly ISch_Document document;
        /// <summary>
        /// Filled by AvailableConnectors; SetConnector(string) takes the connector from it.
        /// </summary>
        private readonly Dictionary<string, ISch_BasicContainer> connectors = new();
        /// <summary>
        /// Unique ids of pins already connected, read only when pin rows are built; the first
        /// constructor starts it empty.
        /// </summary>
        private readonly HashSet<string> connectedPins;
        /// <summary>
        /// Target of AddPin and RemovePin; SetConnectionData can replace it.
        /// </summary>
        private ISch_HarnessLayoutConnectionPointConnector connectorData;
        private ISch_BasicContainer connector;
        /// <summary>
        /// Created anew each time SetPinData builds pins for a harness component, so the surrogate
        /// always points at the current row set.
        /// </summary>
        private  SchHarnessConnectionPointConnectorPinDataPretender selectAllPinSurrogate;
        private string connectorId;

        public SchHarnessConnectionPointConnectorData(string connectorId, IWrapperGroupEditDataObject<SchHarnessConnectionPointConnectorWrapper> ownerConnectionPoint, ISch_Document document, ISch_HarnessLayoutConnectionPointConnector connectorData)
        {
            Pins = new();
            this.ownerConnectionPoint = ownerConnectionPoint;
            this.document = document;
            this.connectorData = connectorData;
            connectedPins = new();
            // The connector is still null here, so the id setter's SetPinData only clears Pins and
            // returns; the name falls back to "Choose Object".
            ConnectorId = connectorId;
        }
        public SchHarnessConnectionPointConnectorData(ISch_BasicContainer connector, IWrapperGroupEditDataObject<SchHarnessConnectionPointConnectorWrapper> ownerConnectionPoint, ISch_Document document, ISch_HarnessLayoutConnectionPointConnector connectorData, HashSet<string> connectedPins)
        {
            Pins = new();
            this.ownerConnectionPoint = ownerConnectionPoint;
            this.document = document;
            this.connectorData = connectorData;
            this.connectedPins = connectedPins;
            // Sets connector before the id, so the rebuild triggered by the id setter sees the new
            // container.
            SetConnector(connector);
        }

        /// <summary>
        /// Only harness components yield pins; for splices, no-connects, shields or null, Pins
        /// stays empty and the previous surrogate is left as it was.
        /// </summary>
        private void SetPinData()
        {
            Pins.Clear();

            if (connector is not ISch_HarnessComponent component)
                return;

            var iterator = component.SchIterator_Create();

            try
            {
                // Iterates only harness pins, one level deep, so pins of nested objects are not
                // collected.
                var filter = new TObjectSet(TObjectId.eHarnessPin);
                iterator.AddFilter_ObjectSet(ref filter);
                iterator.SetState_IterationDepth(TIterationDepth.eIterateFirstLevel);

                foreach (var pin in iterator.GetSchObjects<ISch_HarnessPin>())
                {
                    // Hidden pins get no row, so they are never added or removed by the flush
                    // methods.
                    if (pin.GetState_IsHidden())
                        continue;

                    // A null connectedPins set counts as no pin connected.
                    Pins.Add(new SchHarnessConnectionPointConnectorPinData(this, connectedPins?.Contains(pin.GetState_UniqueId()) ?? false, pin.GetState_Designator(), pin.GetState_UniqueId()));
                }
            }
            finally
            {
                // The iterator is destroyed in finally, so it is released even when reading a pin
                // throws.
                component.SchIterator_Destroy(ref iterator);
            }

            // Rows are ordered by pin name with AlphaNumericComparator under the current culture.
            var comparer = new AlphaNumericComparator(StringComparison.CurrentCulture, false);
            Pins.Sort((c1, c2) => comparer.Compare(c1.PinName, c2.PinName));
            // The surrogate is created after sorting and filling, and synced right away so its
            // tri-state matches the rows.
            selectAllPinSurrogate = new SchHarnessConnectionPointConnectorPinDataPretender(this, string.Empty);
            AllSelectionChanged();
        }

        public void SetConnectionData(ISch_HarnessLayoutConnectionPointConnector newConnectorData)
        {
            connectorData = newConnectorData;
        }

        /// <summary>
        /// Selects every pin row and adds each pin id to connectorData, all in a single
        /// InvokeDomainMethod call. Each IsSelected write also recomputes the select-all state.
        /// </summary>
        public void AssignPinsToConnector()
        {
            if (connector is ISch_HarnessComponent)
            {
                ownerConnectionPoint.InvokeDomainMethod(() =>
                {
                    foreach (var pin in Pins)
                    {
                        pin.IsSelected = true;
                        connectorData.AddPin(pin.PinId);
                    }
                });
            }
        }

        /// <summary>
        /// Writes the current row selection to the domain: true adds the pin, while false or null
        /// removes it, so every row's state is written.
        /// </summary>
        public void FlushPinSelection()
        {
            if (connector is ISch_HarnessComponent)
            {
                ownerConnectionPoint.InvokeDomainMethod(() =>
                {
                    foreach (var pin in Pins)
                    {
                        if (pin.IsSelected == true)
                            connectorData.AddPin(pin.PinId);
                        else
                            connectorData.RemovePin(pin.PinId);
                    }
                });
            }
        }

        public string ConnectorName => GetConnectorName();
        /// <summary>
        /// The first matching type wins. Anything else, including a null connector, shows the
        /// literal "Choose Object".
        /// </summary>
        private string GetConnectorName()
        {
            return connector switch
            {
                ISch_HarnessComponent component => component.GetState_SchDesignator().GetState_Text(),
                ISch_HarnessSpliceData splice => splice.GetState_Designator(),
                ISch_HarnessNoConnectData noConnect => noConnect.GetState_Designator(),
                ISch_HarnessShieldData shield => shield.GetState_Designator(),
                _ => "Choose Object",
            };
        }

        private void SetConnector(ISch_BasicContainer newConnector)
        {
            connector = newConnector;
            ConnectorId = connector.GetState_UniqueId();
        }

        /// <summary>
        /// The id must already be a key in connectors; otherwise the dictionary indexer throws
        /// KeyNotFoundException. If the id equals the current one, the container is replaced but
        /// the pin rows are not rebuilt.
        /// </summary>
        public void SetConnector(string newConnectorId)
        {
            connector = connectors[newConnectorId];
            ConnectorId = newConnectorId;
        }

        public string ConnectorId
        {
            get => connectorId;
            private set
            {
                // Rebuilds pins only when the id really changes, which also resets every row's
                // selection from connectedPins.
                if (!string.Equals(connectorId, value))
                {
                    connectorId = value;
                    SetPinData();
                }
            }
        }

        public bool ConnectedPinsEnabled => Pins.Count > 0;
        /// <summary>
        /// Joins selected pin names with a bare comma. Pins "1", "2" and "5" with 1 and 5 selected
        /// give "1,5"; none selected gives Strings.NoneText; no rows gives Strings.NoPinsText.
        /// </summary>
        public string ConnectedPins
        {
            get
            {
                string selectedConnectorsString;

                if (ConnectedPinsEnabled)
                {
                    selectedConnectorsString = string.Join(",", Pins.Where(pin => pin.IsSelected == true).Select(pin => pin.PinName));

                    if (selectedConnectorsString.Length == 0)
                        selectedConnectorsString = Strings.NoneText;
                }
                else
                    selectedConnectorsString = Strings.NoPinsText;

                return selectedConnectorsString;
            }
        }

        public List<SchHarnessConnectionPointConnectorPinData> Pins { get; }
        public SchHarnessConnectionPointConnectorPinDataPretender SelectAllPinSurrogate => selectAllPinSurrogate;

        /// <summary>
        /// Uses the bulk pin setter, so neither PropertyChanged-driven callbacks nor
        /// AllSelectionChanged run per pin.
        /// </summary>
        public void SetAll(bool value)
        {
            foreach (var pin in Pins)
                pin.InternalSetSelectedInBunch(value);
        }

        /// <summary>
        /// Does nothing before the first surrogate exists.
        /// </summary>
        public void AllSelectionChanged()
        {
            if (selectAllPinSurrogate != null)
            {
                var trueValueCount = 0;
                var falseNullValuesCount = 0;

                // Null rows are left out of both counts.
                foreach (var value in Pins.Where(pin => pin.IsSelected != null))
                {
                    if (value.IsSelected.Value)
                        ++trueValueCount;
                    else
                        ++falseNullValuesCount;
                }

                // Three pins all true give true; one true and two false give null; no true at all,
                // including an empty list, gives false.
                if (trueValueCount == 0)
                    selectAllPinSurrogate.InternalSetSelected(false);
                else if (falseNullValuesCount == 0)
                    selectAllPinSurrogate.InternalSetSelected(true);
                else
                    selectAllPinSurrogate.InternalSetSelected(null);
            }
        }
    }
}
