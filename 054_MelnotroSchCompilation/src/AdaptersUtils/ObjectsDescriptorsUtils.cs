/*
 * Builds the display texts for compiled and schematic objects. Low-level overloads assemble a text
 * from a kind, an id and flags. Higher overloads read the designator or name from a schematic
 * object and pass it on. GetObjectDescriptor dispatches on the object's type to pick one of them.
 * Texts marked inferred end in " (inferred)", and the optional parts in parentheses appear only
 * when their value is non-empty.
 */
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Interfaces.Objects;
using Melnotro.Sch.SignalCreator.Model;
using RT_Workspace;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    /// <summary>
    /// The texts that name compiled and schematic objects in messages and in the DDM's long
    /// descriptors, for example "Net Label DATA", "Pin U1-4", "Sheet Entry U2-CLK".
    /// </summary>
    public static class ObjectsDescriptorsUtils
    {
        private const string InferredSuffix = " (inferred)";

        public static string GetNetItemDescriptor(string id, bool isInferred, string objectKind)
        {
            // Example: ("CLK", true, "Port") gives "Port CLK (inferred)".
            return objectKind + " " + id + (isInferred ? InferredSuffix : string.Empty);
        }

        /// <summary>A port, net label, power object or off-sheet connector, named by its text.</summary>
        public static string GetNetItemDescriptor(BusSignals signals, TWorkspaceObjectId objectId, string harnessEntriesPath)
        {
            // Raw text "D[0..7]" with harness path "A.B" gives "D[0..7].A.B"; an empty or null
            // path leaves the raw text alone. Texts built by this overload are never marked
            // inferred.
            var name = string.IsNullOrEmpty(harnessEntriesPath) ? signals.RawText : signals.RawText + "." + harnessEntriesPath;
            return GetNetItemDescriptor(name, false, GetObjectKindName(objectId));
        }

        public static string GetDocumentDescriptor(string physicalInstanceName, string fileName)
        {
            // Example: ("", "a.sch") gives "Sheet a.sch", and ("U1", "a.sch") gives "Sheet a.sch
            // (U1)".
            return string.IsNullOrEmpty(physicalInstanceName) ? "Sheet " + fileName : "Sheet " + fileName + " (" + physicalInstanceName + ")";
        }

        public static string GetSheetSymbolDescriptor(string objectKind, string designator) => objectKind + " " + designator;

        public static string GetSheetSymbolDescriptor(SheetSymbol sheetSymbol) => GetSheetSymbolDescriptor("Sheet Symbol", sheetSymbol.GetDesignator());

        public static string GetSheetEntryDescriptor(bool isInferred, string parentSheetSymbolName, string id, string electrical)
        {
            // (false, "U2", "CLK", "Input") gives "Sheet Entry U2-CLK (Input)". With no parent
            // name, only the id follows "Sheet Entry ".
            var text = "Sheet Entry " + (string.IsNullOrEmpty(parentSheetSymbolName) ? id : parentSheetSymbolName + "-" + id);
            return text + (string.IsNullOrEmpty(electrical) ? string.Empty : " (" + electrical + ")") + (isInferred ? InferredSuffix : string.Empty);
        }

        public static string GetSheetEntryDescriptor(SheetEntry sheetEntry, string parentSheetSymbolName, string electrical)
        {
            // Only a null parent name falls back to the owning symbol's designator. An empty one
            // is kept and then shows no parent.
            return GetSheetEntryDescriptor(false, parentSheetSymbolName ?? sheetEntry.OwnerObject?.GetDesignator(), sheetEntry.GetName(), electrical);
        }

        public static string GetSheetEntryDescriptor(SheetEntry sheetEntry) => GetSheetEntryDescriptor(sheetEntry, null, string.Empty);

        public static string GetHarnessEntryDescriptor(bool isInferred, string parentName, string id)
        {
            // With no parent name the text is "Harness Entry " followed by the id alone.
            var text = "Harness Entry " + (string.IsNullOrEmpty(parentName) ? id : parentName + "-" + id);
            return text + (isInferred ? InferredSuffix : string.Empty);
        }

        public static string GetHarnessEntryDescriptor(HarnessEntry harnessEntry)
        {
            // The parent name here is the harness type of the owner object, not a designator.
            return GetHarnessEntryDescriptor(false, harnessEntry.OwnerObject?.GetHarnessType(), harnessEntry.GetName());
        }

        public static string GetHarnessConnectorDescriptor(HarnessConnector harnessConnector)
        {
            return "Harness Connector " + harnessConnector.GetHarnessType();
        }

        /// <summary>A part of a multi-part component is named with its part letter, e.g. "Part U1A (U?)".</summary>
        public static string GetPartDescriptor(string fullPhysicalDesignator, string logicalDesignator, bool isInferred, int partCount)
        {
            var text = "Part " + fullPhysicalDesignator;
            // The logical designator is added only when it is non-empty, differs from the physical
            // one and the component has more than one part. ("U1A", "U1", false, 2) gives "Part
            // U1A (U1)"; with partCount 1 it gives just "Part U1A".
            if (!string.IsNullOrEmpty(logicalDesignator) && logicalDesignator != fullPhysicalDesignator && partCount > 1)
            {
                text += " (" + logicalDesignator + ")";
            }

            return text + (isInferred ? InferredSuffix : string.Empty);
        }

        public static string GetPartDescriptor(Part part) => "Part " + part.Designator + Core.Utils.PartUtils.GetSlotId(part);

        public static string GetPartDescriptor(IPartInfo part) => "Part " + part.FullDesignatorInfo.PartPhysicalDesignatorForDisplay;

        public static string GetComponentDescriptor(Part part) => part.Designator;

        public static string GetComponentDescriptor(IPartInfo part) => part.FullDesignatorInfo.ComponentPhysicalDesignator;

        public static string GetPinDescriptor(Pin pin) => GetPinDescriptor(pin, false);

        /// <summary>"U1-4", with " (alternate part)" for a pin an alternate part of a variant brings in.</summary>
        public static string GetPinDescriptor(Pin pin, bool isFromAlternatePart)
        {
            // An empty designator falls back to the pin name. A pin with no owner gives a text
            // starting with "-", e.g. "-4".
            var designator = pin.Designator.Length != 0 ? pin.Designator : pin.Name;
            return (pin.OwnerObject?.Designator ?? string.Empty) + "-" + designator + (isFromAlternatePart ? " (alternate part)" : string.Empty);
        }

        public static string GetDifferentialPairDescriptor() => "Differential Pair";

        public static string GetDirectiveObjectDescriptor(DirectiveObject directiveObject)
        {
            // Any directive that is not NoErc, Probe or DifferentialPair is named "Parameter Set".
            switch (directiveObject)
            {
                case NoErc _:
                    return "No ERC";
                case Probe _:
                    return "Probe";
                case DifferentialPair _:
                    return GetDifferentialPairDescriptor();
                default:
                    return "Parameter Set";
            }
        }

        public static string GetParameterDescriptor(ISchDataParameter parameter) => "Parameter " + parameter.GetName();

        /// <summary>Any schematic object by its kind and name, e.g. "Port CLK"; with <paramref name="onlyName"/> the name alone.</summary>
        public static string GetObjectDescriptor(this CoreObject coreObject, bool onlyName = false)
        {
            // Type patterns are tried in order and the first match wins. Directives ignore
            // onlyName. A null object gives empty text, and an unlisted type gives its ToString().
            switch (coreObject)
            {
                case Pin pin:
                    return onlyName ? GetPinDescriptor(pin) : "Pin " + GetPinDescriptor(pin);
                case Part part:
                    return onlyName ? part.Designator : GetPartDescriptor(part);
                case SheetEntry sheetEntry:
                    return onlyName ? sheetEntry.GetName() : GetSheetEntryDescriptor(sheetEntry);
                case HarnessEntry harnessEntry:
                    return onlyName ? harnessEntry.GetName() : GetHarnessEntryDescriptor(harnessEntry);
                case SheetSymbol sheetSymbol:
                    return onlyName ? sheetSymbol.GetDesignator() : GetSheetSymbolDescriptor(sheetSymbol);
                case HarnessConnector harnessConnector:
                    return onlyName ? harnessConnector.GetHarnessType() : GetHarnessConnectorDescriptor(harnessConnector);
                case DirectiveObject directiveObject:
                    return GetDirectiveObjectDescriptor(directiveObject);
                case Port port:
                    return onlyName ? port.GetName() : "Port " + port.GetName();
                case PowerObject powerObject:
                    return onlyName ? powerObject.GetName() : "Power Object " + powerObject.GetName();
                case CrossSheetConnector crossSheetConnector:
                    return onlyName ? crossSheetConnector.GetName() : "Off Sheet Connector " + crossSheetConnector.GetName();
                case NetLabel netLabel:
                    return onlyName ? netLabel.Text : "Net Label " + netLabel.Text;
                case Connection connection:
                    // A connection is named by its id: "Wire " followed by Id.
                    return onlyName ? connection.Id.ToString() : "Wire " + connection.Id;
                default:
                    return coreObject?.ToString() ?? string.Empty;
            }
        }

        /// <summary>
        /// A naming object of a net by its kind and the name it gives the net, e.g. "Net Label VCC"
        /// or "Port CLK"; any other object by its own descriptor.
        /// </summary>
        public static string GetObjectDescriptor(this ObjectInfo objectInfo, string name)
        {
            // For naming objects the supplied name replaces the object's own text, so a port with
            // "CLK" gives "Port CLK". Other objects fall back to the full descriptor, with
            // onlyName false.
            switch (objectInfo.Value)
            {
                case Port _:
                    return "Port " + name;
                case PowerObject _:
                    return "Power Object " + name;
                case CrossSheetConnector _:
                    return "Off Sheet Connector " + name;
                case NetLabel _:
                    return "Net Label " + name;
                case SheetEntry _:
                    return "Sheet Entry " + name;
                case HarnessEntry _:
                    return "Harness Entry " + name;
                default:
                    return GetObjectDescriptor(objectInfo.Value);
            }
        }

        private static string GetObjectKindName(TWorkspaceObjectId objectId)
        {
            // Every kind other than port, power object and off-sheet connector is named "Net
            // Label".
            switch (objectId)
            {
                case TWorkspaceObjectId.socPort:
                    return "Port";
                case TWorkspaceObjectId.socPower:
                    return "Power Object";
                case TWorkspaceObjectId.socCrossSheet:
                    return "Off Sheet Connector";
                default:
                    return "Net Label";
            }
        }
    }
}
