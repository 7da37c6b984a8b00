/*
 * Finds the physical global signals that belong to a logical net. It picks the net's connection
 * link object of the type matching the net kind, then filters that link's occurrences in the
 * project by kind-specific rules and, when given, by hierarchy path.
 */
#nullable enable

using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Compilation.Adapters;
using Melnotro.Sch.Compilation.Interfaces;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public static class LogicalPhysicalNetsMatcher
    {
        /// <summary>
        /// Yields nothing when the net's signal has no link object of the matching type. A null
        /// hierarchyPath accepts occurrences on every hierarchy. Each global signal id is yielded
        /// at most once. Runs lazily as an iterator.
        /// </summary>
        public static IEnumerable<GlobalSignalInfo> GetMatchingPhysicalSignals(NetAdapter net,
            IProjectAdapter project, HierarchyPath? hierarchyPath = null)
        {
            var logicalConnLinkInfo = net.Signal.Objects
                .FirstOrDefault(objInfo => objInfo.Type == GetMatchingObjectId(net));
            if (logicalConnLinkInfo != null)
            {
                var acceptAllHierarchies = hierarchyPath == null;
                var returnedSignalsIds = new HashSet<Layer3Id>();
                foreach (var physicalConnLinkInfo in
                         project.GetConnectionLinkOccurrences(logicalConnLinkInfo.Value.Id))
                {
                    if (AreMatchingConnectionLinkInfos(net, logicalConnLinkInfo, physicalConnLinkInfo))
                    {
                        if (acceptAllHierarchies || hierarchyPath!.Equals(physicalConnLinkInfo.HierarchyPath))
                        {
                            if (returnedSignalsIds.Add(physicalConnLinkInfo!.GlobalSignal!.Id))
                            {
                                yield return physicalConnLinkInfo.GlobalSignal;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wide nets match wide-bits links and harness nets match harness links. Any other net uses
        /// a plain connection link.
        /// </summary>
        private static Rt_Schematic.TObjectId GetMatchingObjectId(NetAdapter net)
        {
            switch (net)
            {
                case WideNetAdapter:
                {
                    return Rt_Schematic.TObjectId.eWideBitsConnectionLink;
                }
                case HarnessNetAdapter:
                {
                    return Rt_Schematic.TObjectId.eSignalHarnessConnectionLink;
                }
                default:
                {
                    return Rt_Schematic.TObjectId.eConnectionLink;
                }
            }
        }

        /// <summary>
        /// Wide nets accept only occurrences whose BusSignalIndex is present and equal to -2.
        /// Harness nets need a non-null, empty HarnessEntriesPath. Other nets need their repeat
        /// values to be both absent or both equal: for example, logical 3 and physical 3 match,
        /// while logical absent and physical 2 do not.
        /// </summary>
        private static bool AreMatchingConnectionLinkInfos(NetAdapter net, ObjectInfo? logicalConnLinkInfo,
            ObjectInfo physicalConnLinkInfo)
        {
            switch (net)
            {
                case WideNetAdapter:
                {
                    if (physicalConnLinkInfo.BusSignalIndex.HasValue)
                    {
                        return physicalConnLinkInfo.BusSignalIndex.Value == -2;
                    }

                    return false;
                }
                case HarnessNetAdapter:
                {
                    return physicalConnLinkInfo.HarnessEntriesPath != null && physicalConnLinkInfo.HarnessEntriesPath.Count == 0;
                }
                default:
                {
                    if (logicalConnLinkInfo!.RepeatValue.HasValue == physicalConnLinkInfo.RepeatValue.HasValue)
                    {
                        if (logicalConnLinkInfo.RepeatValue.HasValue)
                        {
                            return logicalConnLinkInfo.RepeatValue.Value == physicalConnLinkInfo.RepeatValue.Value;
                        }
                        return true;
                    }

                    return false;
                }
            }
        }
    }
}
