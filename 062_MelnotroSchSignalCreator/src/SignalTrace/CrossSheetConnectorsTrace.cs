/*
 * Finds the cross sheet connectors that carry on the signals of a source out-link and turns each
 * one into an out-link. The connection type comes from the source's bus index and harness path.
 * PortRelativesTrace then picks matching connector ids through the caller's predicate and the
 * project-scope collector's lookups by occurrence and by bus prefix. The creator's utils expand
 * those ids into each object with its schematic and hierarchy path. A candidate is kept only if it
 * is a CrossSheetConnector, is not compile-masked on its own schematic, and gets an out-link from
 * GetOutLinkToUse.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    /// <summary>
    /// Finds cross sheet connectors that continue a signal, by the same matching rules as ports.
    /// </summary>
    public static class CrossSheetConnectorsTrace
    {
        /// <summary>
        /// Appends to dstOutLinks every cross sheet connector that matches the source signals and
        /// is not masked. In local mode a connector is added only the first time it is visited.
        /// </summary>
        public static void GetOutLinks(BusSignals srcSignals,
                                       SignalsCreator signalsCreator,
                                       Func<Layer2Id, bool> predicateToGetCrossSheetConnectors,
                                       OutLinkInfo srcOutLink,
                                       SchematicData schematicData,
                                       List<OutLinkInfo> dstOutLinks)
        {
            SignalsCreatorUtils signalsCreatorUtils = signalsCreator.GetUtils();
            VisitedObjectsManager visitedObjectsManager = signalsCreator.GetVisitedObjectsManager();
            // Both the bus signal index and the harness path decide the type, so a single bus
            // signal or a harness path is matched as that kind and not as the whole connection.
            ConnectionType srcConnectionType = SignalsCreatorUtils.GetConnectionType(srcOutLink.BusSignalIndex,
                                                                                     srcOutLink.HarnessEntriesPath);
            var projectScopeObjectsCollector = signalsCreator.ProjectScopeObjectsCollector;

            var matchingCrossSheetConnectors = PortRelativesTrace.GetMatchingPortRelatives(srcConnectionType,
                                                                                           srcSignals,
                                                                                           predicateToGetCrossSheetConnectors,
                                                                                           projectScopeObjectsCollector.GetCrossSheetOccurrences,
                                                                                           projectScopeObjectsCollector.GetCrossSheetsNamesByBusPrefix,
                                                                                           srcOutLink.BusSignalIndex,
                                                                                           false);

            // The matches are resolved relative to the source's schematic and hierarchy path, so
            // each connector comes back with the sheet instance it lies on.
            var objectsToProcess = signalsCreatorUtils.GetObjectsToProcess(srcSignals.RawText,
                                                                           Rt_Schematic.TObjectId.eCrossSheetConnector,
                                                                           matchingCrossSheetConnectors,
                                                                           schematicData,
                                                                           srcOutLink.HierarchyPath);

            foreach ((CoreObject crossSheetConnector, SchematicData schematic, HierarchyPath dstHierarchyPath) in objectsToProcess)
            {
                // The collection can hold objects of other kinds; only cross sheet connectors go
                // on.
                if (!(crossSheetConnector is CrossSheetConnector dstCrossSheetConnector))
                    continue;

                // Masking is read from the connector's own schematic, which may not be the
                // source's.
                if (schematic.GetCompileMasksCollector().IsMasked(dstCrossSheetConnector))
                    continue;

                // The factory runs only if GetOutLinkToUse finds that the connector's signals
                // carry the source's. It receives the bus index and harness path chosen there, and
                // each out-link gets a fresh Layer3Id.
                OutLinkInfo dstOutLink =
                    PortRelativesTrace.GetOutLinkToUse(srcConnectionType,
                                                       srcSignals,
                                                       dstCrossSheetConnector,
                                                       dstCrossSheetConnector.Signals.Value,
                                                       srcOutLink.BusSignalIndex,
                                                       srcOutLink.HarnessEntriesPath,
                                                       (busSignalIndex, harnessEntriesPath) =>
                                                           new OutLinkInfo(Layer3Id.Create(),
                                                                           Rt_Schematic.TObjectId.eCrossSheetConnector,
                                                                           dstCrossSheetConnector,
                                                                           dstHierarchyPath,
                                                                           busSignalIndex,
                                                                           harnessEntriesPath));

                // Null means the connector's signals do not continue the source signal.
                if (dstOutLink == null)
                    continue;

                // In global mode every match is kept; in local mode Visit also acts as the
                // first-time test, so a connector that was already visited is dropped.
                if (!signalsCreator.IsLocal() || visitedObjectsManager.Visit(dstOutLink))
                    dstOutLinks.Add(dstOutLink);
            }
        }
    }
}
