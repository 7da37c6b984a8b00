/*
 * Entry points the signal tracing code uses to gather out links for one kind of connected object
 * at a time. Each Collect method builds the lookup predicate for its object kind from the
 * SignalsCreator and forwards to the matching trace class. That class appends to the caller's
 * outLinks list, so several Collect calls can fill the same list in turn.
 * CollectSheetEntriesFromCollectedPorts relies on that list already holding PortInfo links from
 * earlier calls. GetBusSignalIndexToUse is the bus-bit remapping that PortRelativesTrace uses when
 * a bus reaches a bus label.
 */
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Interfaces;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Core.Utils;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.SignalCreator.Utils;
using RT_Workspace;
using System;
using System.Collections.Generic;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    public static class TraceHelper
    {
        public static void CollectPorts(SignalsCreator signalsCreator,
                                        SchematicData schematic,
                                        BusSignals signals,
                                        OutLinkInfo srcOutLink,
                                        List<OutLinkInfo> outLinks,
                                        bool checkLocalSchematic = true,
                                        bool matchByRawValueOnly = false)
        {
            // With checkLocalSchematic set, the predicate is built from this schematic's id;
            // otherwise Layer2Id.Empty is passed.
            var predicateToGetPorts = signalsCreator.GetPredicateToGetPorts(checkLocalSchematic ? schematic.Id : Layer2Id.Empty);

            PortsTrace.GetOutLinks(signals, signalsCreator, predicateToGetPorts, srcOutLink, schematic, outLinks, matchByRawValueOnly);
        }

        public static void CollectCrossSheets(SignalsCreator signalsCreator,
                                              SchematicData schematic,
                                              BusSignals signals,
                                              OutLinkInfo srcOutLink,
                                              List<OutLinkInfo> outLinks)
        {
            // Cross-sheet connectors are also filtered by the source's hierarchy path, unlike the
            // other predicates built here.
            var predicateToGetCrossSheetConnectors = 
                signalsCreator.GetPredicateToGetCrossSheetConnectors(schematic.Id, srcOutLink.HierarchyPath);

            CrossSheetConnectorsTrace.GetOutLinks(signals,
                                                  signalsCreator,
                                                  predicateToGetCrossSheetConnectors,
                                                  srcOutLink,
                                                  schematic,
                                                  outLinks);
        }

        public static void CollectPowerObjectsAndHiddenPins(SignalsCreator signalsCreator,
                                                            SchematicData schematic,
                                                            string name,
                                                            OutLinkInfo srcOutLink,
                                                            List<OutLinkInfo> outLinks)
        {
            // Power objects and hidden pins share one predicate, so both are looked up under the
            // same name and schematic.
            var predicateToGetPowerObjects = signalsCreator.GetPredicateToGetPowerObjects(name, schematic.Id);

            PowerObjectsTrace.GetOutLinks(name, signalsCreator, predicateToGetPowerObjects, srcOutLink, schematic, outLinks);
            HiddenPinsTrace.GetOutLinks(name, signalsCreator, predicateToGetPowerObjects, srcOutLink, schematic, outLinks);
        }

        /// <summary>
        /// Project and workspace scopes always collect. Branch and local scopes collect only when
        /// this schematic already holds a power object or hidden pin with this name. Any other
        /// flatten mode collects nothing.
        /// </summary>
        public static void CollectPowerObjectsAndHiddenPinsFromLabel(SignalsCreator signalsCreator,
                                                            SchematicData schematic,
                                                            string name,
                                                            OutLinkInfo srcOutLink,
                                                            TFlattenMode hierarchyMode,
                                                            List<OutLinkInfo> outLinks)
        {
            // we need to check first if this schematic has power objects or hidden pins with the given label
            // because if we don't do this, we might end up creating more than one label of the same name, causing duplicated power objects and hidden ports
            // don't check it if it's a project or workspace scope because in these scenarios we don't have a span
            if (hierarchyMode == TFlattenMode.TFlattenMode_ProjectScope || hierarchyMode == TFlattenMode.TFlattenMode_WorkspaceScope ||
                ((hierarchyMode == TFlattenMode.TFlattenMode_BranchScope || hierarchyMode == TFlattenMode.TFlattenMode_LocalScope) &&
                (schematic.HasAnyPowerObjectWithGivenName(name) || schematic.HasAnyHiddenPinWithGivenHiddenNetName(name))))
            { 
                var predicateToGetPowerObjects = signalsCreator.GetPredicateToGetPowerObjects(name, schematic.Id);

                PowerObjectsTrace.GetOutLinks(name, signalsCreator, predicateToGetPowerObjects, srcOutLink, schematic, outLinks);
                HiddenPinsTrace.GetOutLinks(name, signalsCreator, predicateToGetPowerObjects, srcOutLink, schematic, outLinks);
            }
        }

        /// <summary>
        /// Forwards with the default onlySheetEntries, so the entry is recorded and, when IsLocal
        /// is false, traced on into its child schematics.
        /// </summary>
        public static void CollectSheetEntries(LocalSignalsCreator signalsCreator,
                                               SchematicData schematic,
                                               SheetEntry sheetEntry,
                                               OutLinkInfo srcOutLink,
                                               List<OutLinkInfo> outLinks)
        {
            SheetEntriesTrace.GetOutLinks(sheetEntry,
                                          signalsCreator,
                                          srcOutLink,
                                          schematic,
                                          outLinks);
        }

        /// <summary>
        /// Skips recording the sheet entry itself and goes straight into the child schematics below
        /// it, which happens only in hierarchical compile modes.
        /// </summary>
        public static void CollectOutLinksFromSheetEntry(SignalsCreator signalsCreator,
                                                         SchematicData schematic,
                                                         SheetEntry sheetEntry,
                                                         OutLinkInfo srcOutLink,
                                                         List<OutLinkInfo> outLinks)
        {
            SheetEntriesTrace.GetOutLinksFromSheetEntry(sheetEntry, signalsCreator, srcOutLink, schematic, outLinks);
        }

        public static void CollectSheetEntriesCheck(SignalsCreator signalsCreator,
                                               Layer2Id schematicId,
                                               string name,
                                               OutLinkInfo srcOutLink,
                                               List<OutLinkInfo> outLinks)
        {
            // Climbs from the port named name in schematicId to the matching parent sheet entries,
            // tracing on through them with onlySheetEntries left false.
            PortsTrace.GetOutLinksFromPort(name, signalsCreator, srcOutLink, schematicId, outLinks);
        }

        public static void CollectSheetEntriesFromCollectedPorts(SignalsCreator signalsCreator,
                                                                 List<OutLinkInfo> outLinks)
        {
            // The count is taken before the loop because GetOutLinksFromPort appends to this same
            // list. Only ports present at the start are climbed from, and links added during the
            // loop, including new PortInfo ones, are not revisited.
            int count = outLinks.Count;
            for (int i = 0; i < count; i++)
            {
                if (outLinks[i] is PortInfo portInfo)
                {
                    var port = portInfo.Value;
                    // onlySheetEntries is true, so each climb records the parent entries without
                    // descending back into child schematics.
                    PortsTrace.GetOutLinksFromPort(port.GetName(), 
                                                   signalsCreator, 
                                                   portInfo, 
                                                   port.GetSchematicId(),
                                                   outLinks, true);
                }
            }
        }
        public static void CollectNetLabels(SignalsCreator signalsCreator,
                                            SchematicData schematic,
                                            BusSignals signals,
                                            OutLinkInfo srcOutLink,
                                            List<OutLinkInfo> outLinks)
        {
            var predicateToGetNetLabels = signalsCreator.GetPredicateToGetNetLabels(signals.RawText, schematic.Id);

            NetLabelsTrace.GetOutLinks(signals,
                                       signalsCreator,
                                       predicateToGetNetLabels,
                                       srcOutLink,
                                       schematic,
                                       outLinks);
        }

        /// <summary>
        /// Returns the index to use on dstSignals for bit originalBusSignalIndex of srcSignals, or
        /// null when that bit has no counterpart.
        /// </summary>
        public static int? GetBusSignalIndexToUse(BusSignals srcSignals, BusSignals dstSignals, int originalBusSignalIndex)
        {
            // same signals or a wide/bus creation index - we return the original index
            if (srcSignals.Equals(dstSignals) || ConnectionSignalUtils.IsWideOrBusSignalCreationIndex(originalBusSignalIndex))
                return originalBusSignalIndex;

            // A non-bus destination, or incompatible bus prefixes, cannot take a single bit, so
            // null is returned before any name lookup.
            if (!dstSignals.IsBusSignalsLabel() || !ConnectionUtils.AreBusPrefixesCompatible(srcSignals.BusPrefix, dstSignals.BusPrefix))
                return null;

            // srcSignals Bit1 / dstSignals BIZ[1..2] - we return the index to use by finding the bit index in the dst port
            string srcBusSignal = srcSignals.GetSignalName(originalBusSignalIndex);
            // The source bit is matched by name, so its position can change. For example, if the
            // source's GetSignalName(2) gives a name found at position 5 in the destination, 5 is
            // returned. A result of -1 from GetSignalIdx gives null.
            int busSignalIndex = dstSignals.GetSignalIdx(srcBusSignal);
            if (busSignalIndex != -1)
                return busSignalIndex;

            return null;
        }
    }
}
