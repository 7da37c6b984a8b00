/*
 * Follows a hidden net to the hidden pins that share its name, across the hierarchy reachable from
 * a source out-link. Each matching pin is either visited at once through the signals creator when
 * it runs locally, or added to a caller-supplied list as a new out-link for later tracing. The
 * method returns nothing; its results are that list or the creator's own state.
 */
using System;
using System.Collections.Generic;

using Melnotro.Sch.Core.Design;

using Melnotro.Sch.Layer2Base.Design;

using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.SignalCreator.Project;

using Rt_Schematic;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    public static class HiddenPinsTrace
    {
        public static void GetOutLinks(
                                        string srcHiddenNetName,
                                        SignalsCreator signalsCreator,
                                        Func<Layer2Id, bool> predicateToGetHiddenPins,
                                        OutLinkInfo srcOutLink,
                                        SchematicData schematicData,
                                        List<OutLinkInfo> dstOutLinks)
        {
            SignalsCreatorUtils utils = signalsCreator.GetUtils();

            // Each occurrence is a pair of parent and child Layer2 ids, gathered project-wide for
            // this net name and narrowed by the caller's predicate.
            IEnumerable<(Layer2Id l2IdUpperParent, Layer2Id l2IdLowerChild)> hiddenPinOccurrences = signalsCreator.ProjectScopeObjectsCollector
                                                                                                                  .GetHiddenPinOccurrences(srcHiddenNetName, predicateToGetHiddenPins);

            // GetObjectsToProcess turns those occurrences into concrete objects, each with the
            // schematic it lives in and its hierarchy path, starting from the source link's
            // hierarchy path.
            foreach ((CoreObject dstObject, SchematicData dstSchematicData, HierarchyPath dstObjHierarchyPath) in utils.GetObjectsToProcess(
                                                                                                                        objectsName: srcHiddenNetName,
                                                                                                                        TObjectId.eObjId_HiddenPin,
                                                                                                                        originalList: hiddenPinOccurrences,
                                                                                                                        currSchematic: schematicData,
                                                                                                                        srcOutLink.HierarchyPath))
            {
                // Objects that are not hidden pins are skipped. So are pins whose owner is masked
                // by the destination schematic's compile masks, which keeps masked parts out of
                // the signal.
                if (dstObject is HiddenPin hiddenPin &&
                    !dstSchematicData.GetCompileMasksCollector().IsMasked(hiddenPin.OwnerObject))
                {
                    HierarchyPath dstHierarchyPath = dstObjHierarchyPath;

                    if (signalsCreator.IsLocal())
                    {
                        signalsCreator.VisitPin(new Tuple<Pin, HierarchyPath>(hiddenPin, dstHierarchyPath));
                    }
                    else
                    {
                        // Each queued link gets a newly created Layer3 id and a null last
                        // argument.
                        dstOutLinks.Add(new OutLinkInfo(Layer3Id.Create(), TObjectId.eObjId_HiddenPin, hiddenPin, dstHierarchyPath, null));
                    }
                }
            }
        }
    }
}
