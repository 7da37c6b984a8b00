/*
 * Reports a harness entry, port or sheet entry placed on the named net. Description picks its
 * wording from the item's runtime type. A location is shown only for items that implement
 * IConnectionItem. The single item supplies both the document path and the affected object.
 */
using System.Collections.Generic;
using NLog;
using Melnotro.Sch.Compilation.AdaptersUtils;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Interfaces.Design;
using RT_Workspace;

namespace Melnotro.Sch.Validation.Violations.Nets
{
    public class HarnessItemOnWireOrBusNet : BaseViolation
    {
        private readonly CoreObject item;
        private readonly string netName;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public HarnessItemOnWireOrBusNet(TErrorKind errorKind, CoreObject item, string netName) : base(errorKind, TConnectionCode.PRI_NONE, TConnectionCode.PRI_NONE)
        {
            this.item = item;
            this.netName = netName;
        }

        public override string Description()
        {
            var displaySystem = item.GetSchematicDisplaySystem();
            // Items that do not implement IConnectionItem get an empty location string, so their
            // message has nothing after "at".
            string itemLocation = (item is IConnectionItem connectionItem) ?
                GetLocationInCorrectForm(connectionItem.Location, displaySystem) : string.Empty;
            switch (item)
            {
                case HarnessEntry harnessEntry:
                    // A harness entry is described by its owner object's harness type, not by a
                    // name of its own.
                    return $"Harness Harness Entry {harnessEntry.OwnerObject.GetHarnessType()} at " +
                        $"{itemLocation} placed on a {netName}.";
                case Port port:
                            return $"Harness Port {port.GetName()} at {itemLocation} placed on a {netName}.";
                case SheetEntry sheetEntry:
                            return $"Harness {ObjectsDescriptorsUtils.GetSheetEntryDescriptor(sheetEntry, null, "")} at {itemLocation} placed on a {netName}.";
                // Any other item type is logged at Fatal level and yields an empty description
                // instead of throwing.
                default:
                    Logger.Fatal("Unhandled object type {0}", item.GetType().Name);
                    return string.Empty;
            }
        }

        public override string DocumentPath()
        {
            return item.GetSchematicFilePath();
        }

        public override IEnumerable<ICoreObject> AffectedObjects
        {
            get
            {
                yield return item;
            }
        }
    }
}
