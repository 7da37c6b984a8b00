using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    /// <summary>
    /// Records sheet entries and follows them down into the child sheets their symbol points at.
    /// </summary>
    public static class SheetEntriesTrace
    {
        /// <summary>
        /// Masked entries end the trace here. In local mode the entry is only marked visited, so it
        /// is never added and never traced into its children.
        /// </summary>
        public static void GetOutLinks(SheetEntry sheetEntry,
                                       SignalsCreator signalsCreator,
                                       OutLinkInfo srcOutLink,
                                       SchematicData schematicData,
                                       List<OutLinkInfo> outLinks,
                                       bool onlySheetEntries = false)
        {
            // A masked entry is not followed at all, so nothing below it is reached.
            if(schematicData.GetCompileMasksCollector().IsMasked(sheetEntry))
                return;

            var sheetEntryInfo = new SheetEntryInfo(Layer3Id.Create(),
                                                    sheetEntry,
                                                    srcOutLink.HierarchyPath,
                                                    srcOutLink.BusSignalIndex,
                                                    srcOutLink.HarnessEntriesPath,
                                                    srcOutLink.RepeatValue);

            if (signalsCreator.IsLocal())
            {
                signalsCreator.GetVisitedObjectsManager().Visit(sheetEntryInfo);
                return;
            }

            outLinks.Add(sheetEntryInfo);

            // When onlySheetEntries is set, the walk stops at this entry, which prevents bouncing
            // back down into the sheet the caller came up from.
            if (!onlySheetEntries)
                GetOutLinksFromSheetEntry(sheetEntry, signalsCreator, srcOutLink, schematicData, outLinks);
        }

        /// <summary>
        /// Descends into each child sheet of the entry's symbol, once for every allowed channel,
        /// and collects ports that match the entry. This only happens in hierarchical compile
        /// modes.
        /// </summary>
        public static void GetOutLinksFromSheetEntry(SheetEntry sheetEntry,
                                                     SignalsCreator signalsCreator,
                                                     OutLinkInfo srcOutLink,
                                                     SchematicData schematicData,
                                                     List<OutLinkInfo> outLinks)
        {
            if (!Core.ProjectUtils.ProjectUtils.IsOneOfHierarchicalScopes(signalsCreator.HierarchyModeForCompile))
                return;

            SheetSymbol sheetSymbol = sheetEntry.OwnerObject;

            var schematics = signalsCreator.Project.Schematics;
            var structure = signalsCreator.Structure;

            var symbolSchematicNames = sheetSymbol.GetSymbolSchematicNames();

            foreach (string childSchematicName in symbolSchematicNames)
            {
                SchematicData childSchematic = schematics.Get(childSchematicName);
                // this shouldn't happen as the sheet has a symbol and the symbol has sheetentries if
                // it has count(sheetentries) > 0
                if (childSchematic == null)
                    continue;

                // this is the parent schematic where we placed the ports/netlabel/pwrobject/hiddenpin, we shouldn't add the info about it
                if (childSchematic.Id.Equals(schematicData.Id))
                    continue;
                // get all entries within the project structure
                SchematicEntry childSchematicEntry = structure.GetSchematicEntry(childSchematic.Id);

                // allowedRepeatNames lists every channel of the symbol; allowedRepeatName narrows
                // the choice to one channel when the repeat value fixes it, and is empty
                // otherwise.
                var allowedRepeatNames = ChannelsNames.Create(sheetSymbol.GetDesignator(), sheetSymbol.Id, childSchematicEntry);
                string allowedRepeatName = ConnectionSignalUtils.GetChannelNameToUse(sheetEntry,
                                                                                     sheetSymbol.GetDesignator(),
                                                                                     srcOutLink.RepeatValue, 
                                                                                     childSchematicEntry);

                foreach (string repeatOccurrence in allowedRepeatNames.GetNames())
                {
                    // if the sheetsymbol has a single repeats, we can filter the port info by the repeat occurrence, if it's a multi repeat, then
                    // we accept anything
                    // the repeat only matters if it's a repeat of a multi repeat, otherwise the allowedrepeatname probably is 0
                    if (allowedRepeatName.Length != 0 && !repeatOccurrence.Equals(allowedRepeatName, StringComparison.OrdinalIgnoreCase))
                        continue;

                    HierarchyPath currHierarchyPath = srcOutLink.HierarchyPath.MoveDown(sheetSymbol.Id,
                                                                                        sheetSymbol.GetSchematicId(),
                                                                                        repeatOccurrence);

                    // The new path is filled with the indices of the stored matching hierarchy, so
                    // later comparisons see the real channel values.
                    SetCurrentPathIndices(signalsCreator.Hierarchies, childSchematic.Id, currHierarchyPath);

                    // the repeat is applied to the port
                    // instead of using the repeat from the sheetentry, we need to use the
                    // repeat from the port
                    // in short, if the source has a repeat, the port will have the same repeat
                    // but in the case of the destination (the sheetentry), the repeat might
                    // be unknown, in this case, we collect all of the repeats so we can expand it to all the hierarchies
                    var sheetEntryInfo = new SheetEntryInfo(Layer3Id.Empty,
                                                            sheetEntry,
                                                            currHierarchyPath,
                                                            srcOutLink.BusSignalIndex,
                                                            srcOutLink.HarnessEntriesPath);
                    // the busSignals of the dst port must be the signals of the sheet entry
                    // if the dst sheet entry is a repeat of a multi repeat, then the port name is the same as
                    // the repeat, so we must use the repeat if possible, instead of the whole sheetentry name
                    // e.g. sheetentry is A[1..2] pointing at a port named A_1, instead of using A_1 to read the signals,
                    // we should read them from A[1..2]
                    BusSignals signals;
                    if (sheetEntry.TryGetRepeatName(out string repeat))
                        signals = BusSignals.CreateFromNonBusLabel(repeat);
                    else
                        signals = sheetEntry.Signals.Value;

                    // Ports are searched only on the child sheet and must match the signals
                    // exactly by raw value.
                    TraceHelper.CollectPorts(signalsCreator, childSchematic, signals, sheetEntryInfo, outLinks, true, true);
                }
            }
        }

        /// <summary>
        /// Copies the bottom indices of the stored hierarchy that equals currHierarchyPath into
        /// currHierarchyPath. If none is equal, the path is left unchanged.
        /// </summary>
        private static void SetCurrentPathIndices(ProjectHierarchies hierarchies,
                                                  Layer2Base.Design.Layer2Id schematicId,
                                                  HierarchyPath currHierarchyPath)
        {
            foreach (HierarchyPath hierarchyPath in hierarchies.GetAllHierarchy(schematicId))
            {
                if (!hierarchyPath.Equals(currHierarchyPath))
                    continue;

                currHierarchyPath.SetBottomLocalIndex(hierarchyPath.GetBottomLocalIndex());
                currHierarchyPath.SetBottomGlobalIndex(hierarchyPath.GetBottomGlobalIndex());
                currHierarchyPath.SetBottomDifferentiateValue(hierarchyPath.GetBottomDifferentiateValue());
                currHierarchyPath.SetBottomChannelValue(hierarchyPath.GetBottomChannelValue());
            }
        }
    }
}
