/*
 * Traces a signal through schematic ports in both directions. GetOutLinks finds other ports with a
 * matching signal: it asks PortRelativesTrace for candidates using the project-scope collector's
 * port lookups, resolves them to objects with hierarchy paths, drops masked or mismatched ports,
 * and appends a PortInfo link for each port it accepts. GetOutLinksFromPort instead climbs one
 * level, to the sheet entries on parent sheet symbols that carry the port's name, and hands each
 * entry to SheetEntriesTrace. SheetEntriesTrace can descend again and come back here through
 * TraceHelper.CollectPorts. Both methods append to the caller's list, and in local mode
 * GetOutLinks lets the shared VisitedObjectsManager decide what gets added.
 */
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
    public static class PortsTrace
    {
        public static void GetOutLinks(BusSignals srcPortSignals,
                                       SignalsCreator signalsCreator,
                                       System.Func<Layer2Base.Design.Layer2Id, bool> predicateToGetPorts,
                                       OutLinkInfo srcOutLink,
                                       SchematicData schematicData,
                                       List<OutLinkInfo> dstOutLinks,
                                       bool matchByRawValueOnly)
        {
            SignalsCreatorUtils signalsCreatorUtils = signalsCreator.GetUtils();
            VisitedObjectsManager visitedObjectsManager = signalsCreator.GetVisitedObjectsManager();
            // The connection type is derived from the source link's bus index and harness path. It
            // selects the matching rules that PortRelativesTrace applies.
            ConnectionType srcConnectionType = SignalsCreatorUtils.GetConnectionType(srcOutLink.BusSignalIndex,
                                                                                     srcOutLink.HarnessEntriesPath);
            var projectScopeObjectsCollector = signalsCreator.ProjectScopeObjectsCollector;

            var matchingPortRelatives = PortRelativesTrace.GetMatchingPortRelatives(srcConnectionType,
                                                                                srcPortSignals,
                                                                                predicateToGetPorts,
                                                                                projectScopeObjectsCollector.GetPortOccurrences, 
                                                                                projectScopeObjectsCollector.GetPortsNamesByBusPrefix, 
                                                                                srcOutLink.BusSignalIndex,
                                                                                matchByRawValueOnly);

            // Candidates are resolved against the source's raw text and hierarchy path into
            // (object, schematic, path) triples. Any object that is not a Port is skipped below.
            var objectsToProcess = signalsCreatorUtils.GetObjectsToProcess(srcPortSignals.RawText,
                                                                           Rt_Schematic.TObjectId.Port,
                                                                           matchingPortRelatives,
                                                                           schematicData,
                                                                           srcOutLink.HierarchyPath);

            foreach ((CoreObject port, SchematicData schematic, HierarchyPath dstHierarchyPath) in objectsToProcess)
            {
                if (!(port is Port dstPort))
                    continue;

                // In raw-value mode a port counts only if its whole signal set equals the
                // source's, on top of the raw-text-only lookup done earlier.
                if (matchByRawValueOnly && !dstPort.Signals.Value.Equals(srcPortSignals))
                    continue;

                if (schematic.GetCompileMasksCollector().IsMasked(dstPort))
                    continue;

                // The factory gives each accepted port a fresh Layer3Id and the destination path
                // found for it. A null result means the signals do not line up, so the port is
                // skipped.
                OutLinkInfo dstOutLink =
                    PortRelativesTrace.GetOutLinkToUse(srcConnectionType,
                                                       srcPortSignals,
                                                       dstPort,
                                                       dstPort.Signals.Value,
                                                       srcOutLink.BusSignalIndex,
                                                       srcOutLink.HarnessEntriesPath,
                                                       (busSignalIndex, harnessEntriesPath) =>
                                                           new PortInfo(Layer3Id.Create(),
                                                                        dstPort,
                                                                        dstHierarchyPath,
                                                                        busSignalIndex,
                                                                        harnessEntriesPath));

                if (dstOutLink == null)
                    continue;

                // Outside local mode every link is added; in local mode a link is added only when
                // Visit returns true.
                if (!signalsCreator.IsLocal() || visitedObjectsManager.Visit(dstOutLink))
                    dstOutLinks.Add(dstOutLink);
            }
        }

        /// <summary>
        /// Walks upward from the port named portName in schematicId to the matching sheet entries
        /// of each parent sheet symbol on the current hierarchy path. onlySheetEntries is passed on
        /// to SheetEntriesTrace, which then records the entries without descending into their child
        /// schematics.
        /// </summary>
        public static void GetOutLinksFromPort(string portName,
                                               SignalsCreator signalsCreator,
                                               OutLinkInfo srcOutLink,
                                               Layer2Base.Design.Layer2Id schematicId,
                                               List<OutLinkInfo> dstOutLinks,
                                               bool onlySheetEntries = false)
        {
            ProjectStructure projectStructure = signalsCreator.Structure;

            var schematicEntry = projectStructure.GetSchematicEntry(schematicId);
            var schematics = signalsCreator.Project.Schematics;

            var hierarchyPath = srcOutLink.HierarchyPath;
            // Only parents reached through the same channel as the bottom of the current path are
            // followed. For example, a bottom channel value of 2 ignores a parent recorded with
            // channel value 1.
            int channelValue = hierarchyPath.GetBottomChannelValue();

            // get all entries within the project structure
            var parentSchematics = projectStructure.GetSchematicParentSchematicsInfos(schematicId);
            foreach (var parentSchematic in parentSchematics)
            {
                // the entry only counts if the channels match
                if (parentSchematic.ChannelValue != channelValue)
                    continue;

                SchematicData parentSchematicData = schematics.Get(parentSchematic.ParentSchematicId);

                // The recorded sheet symbol may be missing from the parent's data; that parent is
                // then skipped.
                SheetSymbol parentSheetSymbol = parentSchematicData.GetObject<SheetSymbol>(parentSchematic.ParentSheetSymbolId);

                if (parentSheetSymbol == null)
                    continue;

                // the entry only counts if it is a sheet symbol that matches the path we're at right now
            if (!hierarchyPath.IsBottomOfPath(parentSheetSymbol, schematicEntry))
                continue;

                // Entries match the port name ignoring case and ignoring any repeat part of their
                // designator, so one port can match several entries.
                foreach (var sheetEntry in parentSheetSymbol.GetSheetEntries().Where(sheetEntry => sheetEntry.GetDesignatorWithoutRepeat()
                                                                                                                    .Equals(portName, System.StringComparison.OrdinalIgnoreCase)))
                {
                    // A repeat entry is followed only for a plain link. A source that carries a
                    // bus index or a harness path skips it.
                    if (sheetEntry.IsRepeat())
                    {
                        if (srcOutLink.BusSignalIndex != null || srcOutLink.HarnessEntriesPath != null)
                            continue;
                    }

                    int? repeatValue = ConnectionSignalUtils.GetRepeatValueToUse(sheetEntry,
                                                                                 parentSheetSymbol.GetDesignator(),
                                                                                 hierarchyPath.GetBottomDesignator(),
                                                                                 schematicEntry);

                    // An empty id is enough here, because SheetEntriesTrace.GetOutLinks builds its
                    // own SheetEntryInfo with a fresh id from this one's path, index, harness path
                    // and repeat value. The path is moved up because the entry lives in the parent
                    // schematic.
                    var sheetEntryInfo = new SheetEntryInfo(Layer3Id.Empty,
                                                            sheetEntry,
                                                            hierarchyPath.MoveUp(),
                                                            srcOutLink.BusSignalIndex,
                                                            srcOutLink.HarnessEntriesPath,
                                                            repeatValue);

                    SheetEntriesTrace.GetOutLinks(sheetEntry,
                                                  signalsCreator,
                                                  sheetEntryInfo,
                                                  parentSchematicData,
                                                  dstOutLinks,
                                                  onlySheetEntries);
                }
            }
        }
    }
}
