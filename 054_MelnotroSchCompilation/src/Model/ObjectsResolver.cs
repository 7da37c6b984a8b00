/*
 * Wraps schematic model objects into FakeDMAdapter instances that carry the object's file path, a
 * workspace object id, a descriptor text, and, when available, a name and the object's handle.
 * Each CreateLogicalObject overload picks those values for one object type. Nets, buses and
 * connection links get their name from DefineNetNameForCrossProbe, which searches the schematic
 * for a net label and then for connected pins, and falls back to a placeholder. The error kind
 * given at construction changes the labels used for connection links and the object id used for
 * parts. The schematics collection is read from the project once and shared by every lookup.
 */
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Compilation.DesignExtensions;
using Melnotro.Sch.Compilation.ViolationManager;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.DesignUtils;
using Melnotro.Sch.Layer2Base.Design.Geometry;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.Base.Utils;
using System.IO;
using System.Linq;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Core.Interfaces;
using RT_SchDataModel;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.Model
{
    /// <summary>
    /// One resolver carries a single error kind, so the Part and ConnectionLink overloads label
    /// objects the same way for every call on an instance.
    /// </summary>
    public class ObjectsResolver
    {
        private readonly ProjectAdapter project;
        /// <summary>
        /// Taken from the project once in the constructor; both the ConnectionLink overload and
        /// DefineNetNameForCrossProbe look up schematics by id here, and a missing id is treated as
        /// "not found" rather than an error.
        /// </summary>
        private readonly ISchematicsCollection schematics;
        /// <summary>
        /// Read only by the ConnectionLink and Part overloads; every other overload ignores it.
        /// </summary>
        private readonly TErrorKind errorKind;

        public ObjectsResolver(ProjectAdapter project, TErrorKind errorKind)
        {
            this.project = project;
            schematics = project.Schematics;
            this.errorKind = errorKind;
        }

        /// <summary>
        /// The name is derived, not read from the bus. For example, a label "D[0..7]" at (100,200)
        /// gives descriptor "Bus D[0..7]" and name "D[0..7]|LocX=100|LocY=200". With no label or
        /// pin, the result is "Bus N000-X[X..X]" with no location suffix.
        /// </summary>
        public IDMObject CreateLogicalObject(Bus srcBus)
        {
            var path = srcBus.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socBus;
            var netName = DefineNetNameForCrossProbe(srcBus, "N000-X[X..X]", out var locationString);
            return new FakeDMAdapter(path, objectId, $"Bus {netName}", $"{netName}{locationString}", operationId: null);
        }

        /// <summary>
        /// Returns null in three cases: the schematic id is unknown, the link yields no connection,
        /// or the connection type is neither net, bus nor signal harness. Only the first connection
        /// is used.
        /// </summary>
        public IDMObject CreateLogicalObject(ConnectionLink srcConnectionLink)
        {
            var schematicData = schematics.Get(srcConnectionLink.GetSchematicId());
            if (schematicData == null)
                return null;

            var connection = srcConnectionLink.GetConnections(schematicData.GetCoreObject).FirstOrDefault();
            if (connection == null)
                return null;

            var path = schematicData.GetFilePath();
            var objectId = TWorkspaceObjectId.socNet;

            string schObjDescriptorWithArea, netName, locationString;
            var connectionType = connection.GetConnectionType();
            switch (connectionType)
            {
                case ConnectionType.eNet:
                case ConnectionType.eBus:
                    // The same net (wire) or bus (bus slice) connection gets a bus-slice label and a bus-form
                    // default name only for the three bus index error kinds. Every other error
                    // kind labels it as a wire.
                    switch (errorKind)
                    {
                        case TErrorKind.bNetBusIndexError:
                        case TErrorKind.bNetBusIndexRangeInvalid:
                        case TErrorKind.eBusIndexOutOfRange:
                            netName = DefineNetNameForCrossProbe(connection, "N000-X[X..X]", out locationString);
                            schObjDescriptorWithArea = $"Bus Slice {netName}";
                            break;
                        default:
                            netName = DefineNetNameForCrossProbe(connection, "N000-X", out locationString);
                            schObjDescriptorWithArea = $"Wire {netName}";
                            break;
                    }
                    break;
                // The descriptor names the schematic's file, not the net. The name part is still
                // resolved through labels and pins with the wire placeholder as fallback.
                case ConnectionType.eSignalHarness:
                    netName = DefineNetNameForCrossProbe(connection, "N000-X", out locationString);
                    schObjDescriptorWithArea = $"Harness Definition in {PathHelper.GetFileName(path)}";
                    break;
                default:
                    return null;
            }

            // The location suffix is empty whenever the placeholder name was used, so the name
            // then equals the placeholder alone.
            return new FakeDMAdapter(path, objectId, schObjDescriptorWithArea, $"{netName}{locationString}", operationId: null);
        }

        /// <summary>
        /// The descriptor is built from the signals of the connector's pin rather than the
        /// connector itself. The connector's own name and handle identify it.
        /// </summary>
        public IDMObject CreateLogicalObject(CrossSheetConnector srcCrossSheet)
        {
            var path = srcCrossSheet.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socCrossSheet;
            var desc = ObjectsDescriptorsUtils.GetNetItemDescriptor(srcCrossSheet.GetPin().Signals.Value, objectId, null);
            return new FakeDMAdapter(path, objectId, desc, srcCrossSheet.GetName(), operationId: null, null, srcCrossSheet.SchData.GetHandle());
        }

        /// <summary>
        /// No name is passed, so a differential pair is identified only by path, descriptor and
        /// handle.
        /// </summary>
        public IDMObject CreateLogicalObject(DifferentialPair srcDifferentialPair)
        {
            var path = srcDifferentialPair.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socDPair;
            var descriptor = ObjectsDescriptorsUtils.GetDifferentialPairDescriptor();
            return new FakeDMAdapter(path, objectId, descriptor, operationId: null, handle: srcDifferentialPair.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(DirectiveObject srcDirectiveObject)
        {
            var path = srcDirectiveObject.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socDE;
            var descriptor = ObjectsDescriptorsUtils.GetDirectiveObjectDescriptor(srcDirectiveObject);

            // A handle is taken only for the NoErc, ParameterSetBase and Probe subtypes. Any other
            // directive object gets a null handle, while its path and descriptor are still set.
            string handle;
            switch (srcDirectiveObject)
            {
                case NoErc noErc:
                    handle = noErc.SchData.GetHandle();
                    break;
                case ParameterSetBase parameterSetBase:
                    handle = parameterSetBase.SchData.GetHandle();
                    break;
                case Probe probe:
                    handle = probe.SchData.GetHandle();
                    break;
                default:
                    handle = null;
                    break;
            }

            return new FakeDMAdapter(path, objectId, descriptor, operationId: null, handle: handle);
        }

        public IDMObject CreateLogicalObject(HarnessConnector srcHarnessConnector)
        {
            var path = srcHarnessConnector.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socHC;
            var descriptor = ObjectsDescriptorsUtils.GetHarnessConnectorDescriptor(srcHarnessConnector);
            // The name embeds the connector's location in the same "|LocX=..|LocY=.." form that
            // DefineNetNameForCrossProbe appends.
            var name = $"{srcHarnessConnector.GetName()}|LocX={srcHarnessConnector.Location.X}|LocY={srcHarnessConnector.Location.Y}";
            return new FakeDMAdapter(path, objectId, descriptor, name, null, 148, srcHarnessConnector.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(HarnessEntry srcHarnessEntry)
        {
            var path = srcHarnessEntry.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socHE;
            var descriptor = ObjectsDescriptorsUtils.GetHarnessEntryDescriptor(srcHarnessEntry);
            var name = srcHarnessEntry.GetName();
            // The null-conditional means an entry without SchData gets a null handle instead of
            // throwing, unlike the other overloads, which dereference SchData directly.
            return new FakeDMAdapter(path, objectId, descriptor, name, null, 149, srcHarnessEntry.SchData?.GetHandle());
        }

        /// <summary>
        /// Same naming path as the Bus overload, but with the wire placeholder and a "Wire"
        /// descriptor.
        /// </summary>
        public IDMObject CreateLogicalObject(Net srcNet)
        {
            var path = srcNet.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socNet;
            var netName = DefineNetNameForCrossProbe(srcNet, "N000-X", out var locationString);
            return new FakeDMAdapter(path, objectId, $"Wire {netName}", $"{netName}{locationString}", operationId: null);
        }

        public IDMObject CreateLogicalObject(NetLabel srcNetLabel)
        {
            var path = srcNetLabel.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socNetLabel;
            var desc = ObjectsDescriptorsUtils.GetNetItemDescriptor(srcNetLabel.Signals.Value, objectId, null);
            return new FakeDMAdapter(path, objectId, desc, srcNetLabel.GetName(), operationId: null, null, srcNetLabel.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(Part srcPart)
        {
            var path = srcPart.GetSchematicFilePath();
            TWorkspaceObjectId objectId;
            string descriptor;
            // Only these two error kinds report the owning component (socComp with a component
            // descriptor). All others report the individual part, and both branches pass the
            // designator and the current part id as text.
            if (errorKind == TErrorKind.eErcNoCompPin || errorKind == TErrorKind.bCompReferenceIsEmpty)
            {
                objectId = TWorkspaceObjectId.socComp;
                descriptor = ObjectsDescriptorsUtils.GetComponentDescriptor(srcPart);
            }
            else
            {
                objectId = TWorkspaceObjectId.socPart;
                descriptor = ObjectsDescriptorsUtils.GetPartDescriptor(srcPart);
            }

            return new FakeDMAdapter(path, objectId, descriptor, srcPart.Designator, srcPart.CurrentPartId.ToString(), null, srcPart.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(SheetEntry srcSheetEntry)
        {
            var path = srcSheetEntry.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socSheetEntry;
            var descriptor = ObjectsDescriptorsUtils.GetSheetEntryDescriptor(srcSheetEntry);
            // The name joins the raw schematic file name of the owning sheet symbol and the
            // entry's name with a hyphen.
            var name = $"{srcSheetEntry.OwnerObject.GetSymbolSchematicFileNameRaw()}-{srcSheetEntry.GetName()}";
            return new FakeDMAdapter(path, objectId, descriptor, name, null, null, srcSheetEntry.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(Pin srcPin)
        {
            var path = srcPin.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socPin;
            var descriptor = ObjectsDescriptorsUtils.GetPinDescriptor(srcPin);
            // If the pin designator is empty, the pin's SchData name is used instead. For example,
            // owner "U1" with designator "3" gives "U1-3"; owner "U1" with an empty designator and
            // name "VCC" gives "U1-VCC".
            var name = $"{srcPin.OwnerObject.Designator}{'-'}{(srcPin.Designator.Length != 0 ? srcPin.Designator : srcPin.SchData.GetName())}";
            return new FakeDMAdapter(path, objectId, descriptor, name, null, null, srcPin.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(Port srcPort)
        {
            var path = srcPort.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socPort;
            var desc = ObjectsDescriptorsUtils.GetNetItemDescriptor(srcPort.Signals.Value, objectId, null);
            return new FakeDMAdapter(path, objectId, desc, srcPort.GetName(), operationId: null, null, srcPort.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(PowerObject srcPowerObject)
        {
            var path = srcPowerObject.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socPower;
            var desc = ObjectsDescriptorsUtils.GetNetItemDescriptor(srcPowerObject.GetPin().Signals.Value, objectId, null);
            return new FakeDMAdapter(path, objectId, desc, srcPowerObject.GetName(), operationId: null, null, srcPowerObject.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(Parameter srcParameter)
        {
            var path = srcParameter.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socParam;
            var descriptor = ObjectsDescriptorsUtils.GetParameterDescriptor(srcParameter.SchData);
            return new FakeDMAdapter(path, objectId, descriptor, operationId: null, handle: srcParameter.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(SheetSymbol srcSheetSymbol)
        {
            var path = srcSheetSymbol.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socSheetSymbol;
            var descriptor = ObjectsDescriptorsUtils.GetSheetSymbolDescriptor(srcSheetSymbol);
            return new FakeDMAdapter(path, objectId, descriptor, srcSheetSymbol.GetName(), operationId: null, null, srcSheetSymbol.SchData.GetHandle());
        }

        public IDMObject CreateLogicalObject(SignalHarness srcSignalHarness)
        {
            var path = srcSignalHarness.GetSchematicFilePath();
            var objectId = TWorkspaceObjectId.socNet;
            var desc = $"Harness Definition in {PathHelper.GetFileName(path)}";
            return new FakeDMAdapter(path, objectId, desc);
        }

        /// <summary>
        /// The result is whatever document the project holds for the schematic's file path; this
        /// overload builds no adapter.
        /// </summary>
        public IDocument ResolveLogicalObject(SchematicData srcSchematic)
        {
            return project.GetDocumentByPath(srcSchematic.GetFilePath());
        }

        /// <summary>
        /// The path argument to the adapter is null here. The harness file path is carried in the
        /// second text as "DocumentPath=&lt;path&gt;", and only its file name appears in the first.
        /// </summary>
        public IDMObject CreateLogicalObject(HarnessDefinitionInfo srcHarnessDefinitionInfo)
        {
            var path = srcHarnessDefinitionInfo.GetFileName();
            const TWorkspaceObjectId objectId = TWorkspaceObjectId.socHarness;
            var name = $"Harness Definition in {System.IO.Path.GetFileName(path)}";
            var desc = $"DocumentPath={path}";
            return new FakeDMAdapter(null, objectId, name, desc);
        }

        /// <summary>
        /// Picks a display name for a connection in a fixed priority order and sets locationString
        /// on every return path. The order is: the first net label with non-empty text, then the
        /// first connected item that qualifies (see below), then defaultNetName with an empty
        /// location. An unknown schematic id goes straight to the fallback.
        /// </summary>
        private string DefineNetNameForCrossProbe(Connection connection, string defaultNetName, out string locationString)
        {
            var schematic = schematics.Get(connection.GetSchematicId());
            if (schematic != null)
            {
                foreach (var netLabelId in connection.GetNetLabelsIds())
                {
                    // A label id that does not resolve to a NetLabel in this schematic is skipped,
                    // not treated as an error.
                    var netLabel = schematic.GetObject<NetLabel>(netLabelId);
                    if (netLabel != null)
                    {
                        var text = netLabel.Text;
                        // Labels with empty text are passed over so that a later label, or the pin
                        // search, can supply the name.
                        if (text.Length != 0)
                        {
                            locationString = $"|LocX={netLabel.Location.X}|LocY={netLabel.Location.Y}";
                            return text;
                        }
                    }
                }

                // Items are taken in the order GetConnectedPins returns them. A Pin returns at
                // once without any emptiness check, so a component pin listed before a port or
                // power object decides the name.
                foreach (var pin in connection.GetConnectedPins(schematic.GetCoreObject))
                {
                    if (pin is Pin p)
                    {
                        string indexInAlphanumericForm = string.Empty;
                        // The part suffix is added only when the owner has several parts and this
                        // pin belongs to a specific part (owner part id not zero). It is derived
                        // from the owner's current part id; otherwise the name is "Net" +
                        // designator + "-" + pin designator, such as "NetR5-2".
                        if (p.OwnerObject.IsMultiPart() && p.SchData.GetOwnerPartId() != 0)
                        {
                            indexInAlphanumericForm = SchematicUtils.GetIndexInAlphanumericForm(p.OwnerObject.CurrentPartId);
                        }
                        locationString = $"|LocX={p.Location.X}|LocY={p.Location.Y}";
                        return $"Net{p.OwnerObject.Designator}{indexInAlphanumericForm}{'-'}{p.Designator}";
                    }

                    // Sheet entries, and pins owned by cross-sheet connectors, ports or power
                    // objects, name the net only when their name is non-empty. Any other item is
                    // skipped.
                    if (pin is SheetEntry || pin.OwnerObject is CrossSheetConnector || pin.OwnerObject is Port || pin.OwnerObject is PowerObject)
                    {
                        var name = pin.GetName();
                        if (name.Length != 0)
                        {
                            // A sheet entry reports its own location, while connector, port and
                            // power pins report the location of the object that owns them.
                            locationString = pin is SheetEntry ? $"|LocX={pin.Location.X}|LocY={pin.Location.Y}" : $"|LocX={pin.OwnerObject.Location.X}|LocY={pin.OwnerObject.Location.Y}";
                            return name;
                        }
                    }
                }
            }

            // Reached when the schematic is unknown or nothing qualified. The caller then shows
            // the placeholder with no location suffix.
            locationString = string.Empty;
            return defaultNetName;
        }
    }
}
