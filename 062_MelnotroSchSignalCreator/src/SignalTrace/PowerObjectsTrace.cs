/*
 * Links a traced signal to every unmasked power object that shares its name. Candidates come from
 * the project-scope collector, filtered by the caller's predicate, and are resolved to objects
 * with hierarchy paths. Each one that is a PowerObject becomes a new link appended to dstOutLinks.
 */
using System.Collections.Generic;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Signals;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    public static class PowerObjectsTrace
    {
        public static void GetOutLinks(string srcPowerObjectName,
                                       SignalsCreator signalsCreator,
                                       System.Func<Layer2Base.Design.Layer2Id, bool> predicateToGetPowerObjects,
                                       OutLinkInfo srcOutLink,
                                       SchematicData schematicData,
                                       List<OutLinkInfo> dstOutLinks)
        {
            SignalsCreatorUtils signalsCreatorUtils = signalsCreator.GetUtils();
            VisitedObjectsManager visitedObjectsManager = signalsCreator.GetVisitedObjectsManager();

            var matchingPowerObjects = signalsCreator.ProjectScopeObjectsCollector
                                                     .GetPowerObjectOccurrences(srcPowerObjectName, predicateToGetPowerObjects);

            var objectsToProcess = signalsCreatorUtils.GetObjectsToProcess(srcPowerObjectName,
                                                                           Rt_Schematic.TObjectId.PowerObject,
                                                                           matchingPowerObjects,
                                                                           schematicData,
                                                                           srcOutLink.HierarchyPath);

            foreach ((CoreObject powerObject, SchematicData schematic, HierarchyPath dstHierarchyPath) in objectsToProcess)
            {
                // Resolved objects that are not PowerObject instances are skipped without notice.
                if (!(powerObject is PowerObject dstPowerObject))
                    continue;

                if (schematic.GetCompileMasksCollector().IsMasked(dstPowerObject))
                    continue;

                // Unlike ports, no bus-index matching is done here: the source's bus index and
                // harness path go onto the link as they are, and each link gets a fresh Layer3Id.
                var dstOutLink = new OutLinkInfo(Layer3Id.Create(),
                                                 Rt_Schematic.TObjectId.PowerObject,
                                                 dstPowerObject,
                                                 dstHierarchyPath,
                                                 srcOutLink.BusSignalIndex,
                                                 srcOutLink.HarnessEntriesPath);

                // In local mode a link is added only when Visit returns true; otherwise every
                // unmasked power object found is added.
                if (!signalsCreator.IsLocal() || visitedObjectsManager.Visit(dstOutLink))
                    dstOutLinks.Add(dstOutLink);
            }
        }
    }
}
