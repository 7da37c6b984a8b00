using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Project;
using Melnotro.Sch.SignalCreator.Utils;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.Core.Extensions;
using Melnotro.Sch.Data.Project.Harness;
using Melnotro.Sch.Layer2Base.Design;
using Rt_Schematic;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    public static class NetLabelsTrace
    {
        private const TObjectId NetLabelSchematicObjectId = TObjectId.eNetLabel;

        private const int WideSignalAllIndex = -2;

        /// <summary>
        /// Adds to dstOutLinks every net label connection in the project that the source label
        /// links to. Unmatched candidates add nothing.
        /// </summary>
        public static void GetOutLinks(BusSignals srcNetLabelSignals, SignalsCreator signalsCreator,
            Func<Layer2Id, bool> predicateToGetNetLabels, OutLinkInfo srcOutLink, SchematicData schematicData, List<OutLinkInfo> dstOutLinks)
        {
            var signalsCreatorUtils = signalsCreator.GetUtils();
            // The connection type follows from whether the source link carries a bus signal index
            // or a harness entries path. Both the lookup and the link building below switch on it.
            var connectionType = SignalsCreatorUtils.GetConnectionType(srcOutLink.BusSignalIndex, srcOutLink.HarnessEntriesPath);

            var matchingNetLabels = GetMatchingNetLabels(connectionType, srcNetLabelSignals, signalsCreator, predicateToGetNetLabels,
                                                         srcOutLink.BusSignalIndex, srcOutLink.HarnessEntriesPath);

            // Candidates are only the labels gathered for this connection type.
            // GetObjectsToProcess then resolves them into objects with their provider and
            // hierarchy path.
            foreach ((var schematicObject, var dataProvider, var hierarchyPath) in
                     signalsCreatorUtils.GetObjectsToProcess(srcNetLabelSignals.RawText, NetLabelSchematicObjectId, matchingNetLabels, schematicData, srcOutLink.HierarchyPath, false, false))
            {
                if (schematicObject is NetLabel dstNetLabel)
                {
                    // Masked labels are skipped before any connection is read.
                    if (dataProvider.GetCompileMasksCollector().IsMasked(dstNetLabel))
                    {
                        continue;
                    }

                    if (!signalsCreator.ShouldBeTreatedAsFloating(dstNetLabel))
                    {
                        foreach (var connLinkId in dstNetLabel.GetConnectionsIds())
                        {
                            var dstConnectionLink = dataProvider.GetConnectionLink(connLinkId);
                            GetOutLink(connectionType, srcNetLabelSignals, dstNetLabel, dstConnectionLink,
                                signalsCreator, hierarchyPath, dataProvider, srcOutLink, dstOutLinks);
                        }
                    }
                    else if (ShouldTraceToFloatingNetLabel(connectionType, srcNetLabelSignals, dstNetLabel.Text, signalsCreator, srcOutLink))
                    {
                        // A floating label has no connection of its own. An empty Net link stands
                        // in for it, so the net-destination rules apply.
                        GetOutLink(connectionType, srcNetLabelSignals, dstNetLabel, new ConnectionLink(Layer2Id.Empty, ConnectionType.eNet),
                            signalsCreator, hierarchyPath, dataProvider, srcOutLink, dstOutLinks);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers candidate label ids by text only. Whether a candidate really connects is decided
        /// later, per connection, in GetOutLink.
        /// </summary>
        private static List<(Layer2Id, Layer2Id)> GetMatchingNetLabels(ConnectionType srcConnectionType, BusSignals srcNetLabelSignals,
            SignalsCreator signalsCreator, Func<Layer2Id, bool> predicateToGetNetLabels, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath)
        {
            var matchingNetLabels = new List<(Layer2Id, Layer2Id)>();

            var schematicObjectsCollector = signalsCreator.ProjectScopeObjectsCollector;
            switch (srcConnectionType)
            {
                case ConnectionType.eNet:

                    GetMatchingNetLabelsInNetSourceCase(matchingNetLabels, schematicObjectsCollector,
                        srcNetLabelSignals.RawText, predicateToGetNetLabels);

                    break;

                case ConnectionType.eBus:

                    GetMatchingNetLabelsInBusSourceCase(matchingNetLabels, schematicObjectsCollector, srcNetLabelSignals,
                        predicateToGetNetLabels, busSignalIndex);

                    break;

                case ConnectionType.eSignalHarness:

                    GetMatchingNetLabelsInSignalHarnessSourceCase(matchingNetLabels, schematicObjectsCollector, srcNetLabelSignals.RawText,
                        signalsCreator.GetCreationSignalType(), predicateToGetNetLabels, busSignalIndex, harnessEntriesPath);

                    break;
            }

            return matchingNetLabels;
        }

        private static void GetMatchingNetLabelsInNetSourceCase(List<(Layer2Id, Layer2Id)> matchingNetLabels,
            ProjectScopeObjectsCollector projectScopeObjectsCollector, string srcNetLabelText, Func<Layer2Id, bool> predicateToGetNetLabels)
        {
            matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(srcNetLabelText, predicateToGetNetLabels));

            // A label ending in digits may also match a shorter label whose trailing digits came
            // from a repeat sheet entry index. Each digit is dropped in turn, so "DATA12" also
            // looks up "DATA1" and "DATA", and stops before the text is a single character or ends
            // in a non-digit.
            if (srcNetLabelText.Length > 1 && char.IsDigit(srcNetLabelText[(srcNetLabelText.Length - 1)]))
            {
                var netLabelTextSubString = srcNetLabelText;
                do
                {
                    netLabelTextSubString = netLabelTextSubString.Substring(0, netLabelTextSubString.Length - 1);
                    matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(netLabelTextSubString, predicateToGetNetLabels));
                }
                while (netLabelTextSubString.Length > 1 && char.IsDigit(netLabelTextSubString[(netLabelTextSubString.Length - 1)]));
            }

            // Dotted names such as "H.E" may be fed by a harness, so each dotted prefix is looked
            // up as well.
            GetMatchingNetLabelsPotentiallyFromSignalHarnessLinks(matchingNetLabels, projectScopeObjectsCollector, srcNetLabelText, predicateToGetNetLabels);
        }

        private static void GetMatchingNetLabelsInBusSourceCase(List<(Layer2Id, Layer2Id)> matchingNetLabels,
            ProjectScopeObjectsCollector projectScopeObjectsCollector, BusSignals srcNetLabelSignals,
            Func<Layer2Id, bool> predicateToGetNetLabels, int? busSignalIndex)
        {
            // WideSignalAllIndex means the whole bus is traced, so only labels carrying the same
            // raw bus text are collected. Any other index collects every label whose text is one
            // of the bus labels found for the same prefix.
            if (busSignalIndex != null && (int)busSignalIndex == WideSignalAllIndex)
            {
                matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(srcNetLabelSignals.RawText, predicateToGetNetLabels));
            }
            else
            {
                foreach (var matchingBusLabelText in projectScopeObjectsCollector.GetBusLabelOccurrences(srcNetLabelSignals.BusPrefix))
                {
                    matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(matchingBusLabelText, predicateToGetNetLabels));
                }
            }

            // A single member index also matches scalar labels named after that member, and labels
            // named just the prefix, which a repeat sheet entry index may complete.
            if (busSignalIndex != null && !ConnectionSignalUtils.IsWideOrBusSignalCreationIndex((int)busSignalIndex))
            {
                var srcNetLabelSignalFullName = srcNetLabelSignals.GetSignalName((int)busSignalIndex);

                matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(srcNetLabelSignalFullName, predicateToGetNetLabels));
                matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(srcNetLabelSignals.BusPrefix, predicateToGetNetLabels));
            }

            // Check for signal harness driven nets.
            if (srcNetLabelSignals.IsBusSignalsLabel())
            {
                GetMatchingNetLabelsPotentiallyFromSignalHarnessLinks(matchingNetLabels, projectScopeObjectsCollector, srcNetLabelSignals.BusPrefix,
                    predicateToGetNetLabels);
            }
        }

        private static void GetMatchingNetLabelsInSignalHarnessSourceCase(List<(Layer2Id, Layer2Id)> matchingNetLabels,
            ProjectScopeObjectsCollector projectScopeObjectsCollector, string srcNetLabelText,
            SignalType creationSignalType, Func<Layer2Id, bool> predicateToGetNetLabels, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath)
        {
            // The bare source name and each of its dotted prefixes are gathered first. The loop
            // below then adds the source name joined to the harness entries part from each path
            // level.
            matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(srcNetLabelText, predicateToGetNetLabels));

            GetMatchingNetLabelsPotentiallyFromSignalHarnessLinks(matchingNetLabels, projectScopeObjectsCollector, srcNetLabelText, predicateToGetNetLabels);

            // For a harness creation the path is looked up from its first entry. Otherwise the
            // first entry is left to the lookup below, which also carries the bus signal index.
            var startIndex = creationSignalType == SignalType.eHarness ? 0 : 1;
            for (var i = startIndex; i < harnessEntriesPath.Count; ++i)
            {
                var netLabelText = srcNetLabelText + "." + ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(harnessEntriesPath, null, i);
                matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(netLabelText, predicateToGetNetLabels));
            }

            if (creationSignalType != SignalType.eHarness)
            {
                var netLabelText = srcNetLabelText + "." + ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(harnessEntriesPath, busSignalIndex, 0);
                matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(netLabelText, predicateToGetNetLabels));
            }
        }

        private static void GetMatchingNetLabelsPotentiallyFromSignalHarnessLinks(List<(Layer2Id, Layer2Id)> matchingNetLabels,
            ProjectScopeObjectsCollector projectScopeObjectsCollector, string srcNetLabelText, Func<Layer2Id, bool> predicateToGetNetLabels)
        {
            // A dot at position 0 or at the end marks no usable prefix, so only an interior dot
            // starts the walk.
            var lastIndexOfDotInSrcNetLabelText = srcNetLabelText.LastIndexOf('.');

            if (lastIndexOfDotInSrcNetLabelText != -1 && lastIndexOfDotInSrcNetLabelText != 0 &&
               lastIndexOfDotInSrcNetLabelText != (srcNetLabelText.Length - 1))
            {
                var netLabelTextSubString = srcNetLabelText;

                // Each pass cuts at the last interior dot, so "A.B.C" looks up "A.B" and then "A".
                // The walk stops when no interior dot is left.
                do
                {
                    netLabelTextSubString = netLabelTextSubString.Substring(0, lastIndexOfDotInSrcNetLabelText);
                    matchingNetLabels.AddRange(projectScopeObjectsCollector.GetNetLabelOccurrences(netLabelTextSubString, predicateToGetNetLabels));
                    lastIndexOfDotInSrcNetLabelText = netLabelTextSubString.LastIndexOf('.');
                }
                while (lastIndexOfDotInSrcNetLabelText != -1 && lastIndexOfDotInSrcNetLabelText != 0 &&
                    lastIndexOfDotInSrcNetLabelText != netLabelTextSubString.Length - 1);
            }
        }

        /// <summary>
        /// A connection that matches none of the rules leaves the link null, and nothing is added.
        /// </summary>
        private static void GetOutLink(ConnectionType srcConnectionType, BusSignals srcNetLabelSignals, NetLabel dstNetLabel, ConnectionLink dstConnectionLink,
            SignalsCreator signalsCreator, HierarchyPath dstHierarchyPath, IMaskingDataProvider dstDataProvider, OutLinkInfo srcOutLink, List<OutLinkInfo> dstOutLinks)
        {
            OutLinkInfo dstOutLink = null;

            switch (srcConnectionType)
            {
                case ConnectionType.eNet:

                    dstOutLink = GetOutLinkInNetSourceCase(srcNetLabelSignals.RawText, dstNetLabel, dstConnectionLink,
                        signalsCreator.GetCreationSignalType(), dstHierarchyPath, dstDataProvider);

                    break;
                case ConnectionType.eBus:

                    dstOutLink = GetOutLinkInBusSourceCase(srcNetLabelSignals, dstNetLabel, dstConnectionLink,
                        signalsCreator.GetCreationSignalType(), dstHierarchyPath, dstDataProvider, srcOutLink.BusSignalIndex);

                    break;
                case ConnectionType.eSignalHarness:

                    dstOutLink = GetOutLinkInSignalHarnessSourceCase(srcNetLabelSignals.RawText, dstNetLabel, dstConnectionLink,
                        signalsCreator.GetCreationSignalType(), dstHierarchyPath, dstDataProvider, srcOutLink.BusSignalIndex, srcOutLink.HarnessEntriesPath);

                    break;
            }

            if (dstOutLink != null)
            {
                var visitedObjectsManager = signalsCreator.GetVisitedObjectsManager();
                // Only local creations go through the visited objects manager, so a link already
                // visited is not added again. Other creations add every link found.
                if (!signalsCreator.IsLocal() || visitedObjectsManager.Visit(dstOutLink))
                {
                    dstOutLinks.Add(dstOutLink);
                }
            }
        }

        /// <summary>
        /// The rule used depends on the destination connection's type. The source here is always a
        /// single net.
        /// </summary>
        private static OutLinkInfo GetOutLinkInNetSourceCase(string srcNetLabelText, NetLabel dstNetLabel,
            ConnectionLink dstConnectionLink, SignalType creationSignalType, HierarchyPath dstHierarchyPath, IMaskingDataProvider dstDataProvider)
        {
            var connectionType = dstConnectionLink.GetConnectionsType();
            switch (connectionType)
            {
                case ConnectionType.eNet:

                    // Without repeat sheet entries the label text must equal the source text,
                    // ignoring case. With them, the label text plus one of the entry indexes must
                    // equal it, so "DATA" with index 3 matches "DATA3", and that index goes into
                    // the link.
                    if (!dstConnectionLink.GetConnectedPinsActive(dstDataProvider).IsConnectedToRepeatSheetEntries(out var repeatSheetEntryIndexes))
                    {
                        if (dstNetLabel.Text.Equals(srcNetLabelText, StringComparison.OrdinalIgnoreCase))
                        {
                            return new OutLinkInfo(Layer3Id.Create(), 
                                NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath);
                        }
                    }
                    else if (srcNetLabelText.StartsWith(dstNetLabel.Text, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var repeatSheetEntryIndex in repeatSheetEntryIndexes)
                        {
                            if (string.Format("{0}{1}", dstNetLabel.Text, repeatSheetEntryIndex).Equals(srcNetLabelText, StringComparison.OrdinalIgnoreCase))
                            {
                                return new OutLinkInfo(Layer3Id.Create(), 
                                    NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath, nRepeatSheetEntryIdx: repeatSheetEntryIndex);
                            }
                        }
                    }

                    break;

                case ConnectionType.eBus:

                    if (dstNetLabel.Signals.Value.IsBusSignalsLabel())
                    {
                        // GetSignalIdx returns -1 when the source text is not a member of the
                        // destination bus, and no link is made then.
                        var signalIndex = dstNetLabel.Signals.Value.GetSignalIdx(srcNetLabelText);

                        if (signalIndex != -1)
                        {
                            return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath, signalIndex);
                        }
                    }

                    break;

                case ConnectionType.eSignalHarness:

                    return GetOutLinkInSignalHarnessDestinationCase(ConnectionType.eNet, srcNetLabelText, dstNetLabel, dstConnectionLink, creationSignalType,
                        dstHierarchyPath, dstDataProvider);
            }

            return null;
        }

        private static OutLinkInfo GetOutLinkInBusSourceCase(BusSignals srcNetLabelSignals, NetLabel dstNetLabel,
            ConnectionLink dstConnectionLink, SignalType creationSignalType, HierarchyPath dstHierarchyPath, IMaskingDataProvider dstDataProvider, int? busSignalIndex)
        {
            // A bus source with no signal index has nothing to resolve, so no link is made.
            if (busSignalIndex == null)
            {
                return null;
            }

            var connectionType = dstConnectionLink.GetConnectionsType();
            switch (connectionType)
            {
                case ConnectionType.eBus:

                    // TraceHelper decides which member index on the destination bus lines up with
                    // the source member. A null result means no member matches and no link is
                    // made.
                    if (TraceHelper.GetBusSignalIndexToUse(srcNetLabelSignals, dstNetLabel.Signals.Value, busSignalIndex.Value) is int indexToUse)
                    {
                        return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath, indexToUse);
                    }

                    break;

                case ConnectionType.eNet:

                    // A wide or whole-bus creation index names no single member, so no scalar net
                    // can match it.
                    if (!ConnectionSignalUtils.IsWideOrBusSignalCreationIndex((int)busSignalIndex))
                    {
                        if (!dstConnectionLink.GetConnectedPinsActive(dstDataProvider).IsConnectedToRepeatSheetEntries(out var repeatSheetEntryIndexes))
                        {
                            if (dstNetLabel.Text.Equals(srcNetLabelSignals.GetSignalName((int)busSignalIndex), StringComparison.OrdinalIgnoreCase))
                            {
                                return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath);
                            }
                        }
                        else if (dstNetLabel.Text.Equals(srcNetLabelSignals.BusPrefix, StringComparison.OrdinalIgnoreCase))
                        {
                            var srcNetLabelSignalFullName = srcNetLabelSignals.GetSignalName((int)busSignalIndex);

                            foreach (var repeatSheetEntryIndex in repeatSheetEntryIndexes)
                            {
                                if ((dstNetLabel.Text + repeatSheetEntryIndex).Equals(srcNetLabelSignalFullName, StringComparison.OrdinalIgnoreCase))
                                {
                                    return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath, 
                                        nRepeatSheetEntryIdx: repeatSheetEntryIndex);
                                }
                            }
                        }
                    }

                    break;

                case ConnectionType.eSignalHarness:

                    return GetOutLinkInSignalHarnessDestinationCase(ConnectionType.eBus, srcNetLabelSignals.RawText, dstNetLabel,
                        dstConnectionLink, creationSignalType, dstHierarchyPath, dstDataProvider, busSignalIndex: busSignalIndex);
            }

            return null;
        }

        private static OutLinkInfo GetOutLinkInSignalHarnessSourceCase(string srcNetLabelText, NetLabel dstNetLabel,
            ConnectionLink dstConnectionLink, SignalType creationSignalType, HierarchyPath dstHierarchyPath, 
            IMaskingDataProvider dstDataProvider, int? busSignalIndex, HarnessEntriesPath harnessEntriesPath)
        {
            if (harnessEntriesPath == null)
            {
                return null;
            }

            var connectionType = dstConnectionLink.GetConnectionsType();
            switch (connectionType)
            {
                case ConnectionType.eSignalHarness:

                    // Same text on both sides means the same harness signal, so the source path
                    // and index are passed on unchanged. Otherwise the harness path is resolved
                    // against the destination's harness types.
                    if (dstNetLabel.Text.Equals(srcNetLabelText, StringComparison.OrdinalIgnoreCase))
                    {
                        return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath,
                            busSignalIndex, harnessEntriesPath: harnessEntriesPath);
                    }

                    return GetOutLinkInSignalHarnessDestinationCase(ConnectionType.eSignalHarness, srcNetLabelText, dstNetLabel, dstConnectionLink,
                        creationSignalType, dstHierarchyPath, dstDataProvider, busSignalIndex, harnessEntriesPath);

                case ConnectionType.eNet:

                    // Outside a harness creation, a scalar net matches only the source text, a
                    // dot, and the harness entries part built with the bus signal index.
                    if ((creationSignalType != SignalType.eHarness) && dstNetLabel.Text.Equals(srcNetLabelText + "." +
                        ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(harnessEntriesPath, busSignalIndex, 0), StringComparison.OrdinalIgnoreCase))
                    {
                        return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath);
                    }

                    break;

                case ConnectionType.eBus:

                    // Here the name is built without a signal index, since the bus label names the
                    // whole bus and the source bus signal index is carried on the link instead.
                    if ((creationSignalType != SignalType.eHarness) && dstNetLabel.Text.Equals(srcNetLabelText + "." +
                        ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(harnessEntriesPath, null, 0), StringComparison.OrdinalIgnoreCase))
                    {
                        if (busSignalIndex != null && dstNetLabel.Signals.Value.IsBusSignalsLabel())
                        {
                            return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath, busSignalIndex);
                        }
                    }

                    break;
            }

            return null;
        }

        /// <summary>
        /// Resolves a harness path from the two labels' texts, then looks for a connected harness
        /// type that contains it. Returns null if either step fails.
        /// </summary>
        private static OutLinkInfo GetOutLinkInSignalHarnessDestinationCase(ConnectionType srcConnectionType, string srcNetLabelText, NetLabel dstNetLabel,
            ConnectionLink dstConnectionLink, SignalType creationSignalType, HierarchyPath dstHierarchyPath, IMaskingDataProvider dstDataProvider,
            int? busSignalIndex = null, HarnessEntriesPath harnessEntriesPath = null)
        {
            var harnessEntriesPathStringToFind = GetHarnessEntriesPathStringToFind(srcConnectionType, srcNetLabelText, dstNetLabel.Text,
                harnessEntriesPath, creationSignalType, out var harnessEntriesPathToFindLength);

            if (harnessEntriesPathStringToFind != null)
            {
                HarnessEntryDef[] srcHarnessEntriesPath = null;
                int? srcNetHierLevel = default;

                // Directly connected harness types are tried first. Super-harness types are tried
                // only when none is connected directly. The first type containing the path wins.
                if (dstConnectionLink.HasAnyHarnessTypeConnected(dstDataProvider, out var harnessTypes))
                {
                    foreach (var harType in harnessTypes)
                    {
                        if (ConnectionSignalUtils.DoesHarnessTypeContainGivenHarnessEntriesPathString(harType, harnessEntriesPathStringToFind, 
                            dstDataProvider.GetProject(), srcConnectionType, harnessEntriesPathToFindLength, out srcHarnessEntriesPath,
                            out srcNetHierLevel))
                        {
                            break;
                        }
                    }
                }
                else if (dstConnectionLink.HasAnySuperHarnessTypeConnected(dstDataProvider, out var superHarnessTypesWithHarnessConnectors))
                {
                    foreach (var superHarnessTypesWithHarnessConnector in superHarnessTypesWithHarnessConnectors)
                    {
                        var harnessType = superHarnessTypesWithHarnessConnector.Item1;
                        // For doing a prefix match, each harness name is prefixed with successive harness
                        // connector names to be matched with the harness entries path.
                        var harnessTypePrefixedWithHarnessConnectorTypeName = harnessEntriesPathStringToFind.Length == 0
                            ? superHarnessTypesWithHarnessConnector.Item2
                            : superHarnessTypesWithHarnessConnector.Item2 + "." + harnessEntriesPathStringToFind;

                        // The length grows by one to cover the connector name placed in front.
                        if (ConnectionSignalUtils.DoesHarnessTypeContainGivenHarnessEntriesPathString(harnessType, harnessTypePrefixedWithHarnessConnectorTypeName,
                            dstDataProvider.GetProject(), srcConnectionType, harnessEntriesPathToFindLength + 1,
                            out srcHarnessEntriesPath, out srcNetHierLevel))
                        {
                            // Skip the sub-harness connector instance
                            // For a harness type "B" connector named "X" its harness type gets flattened to "X.B".
                            // For an outer harness connector named "Y" of a subsheet, its harness type gets prefixed and becomes "Y.X.B",
                            // so as to uniquely identify and distinguish from other instances of harness connector "X" and its underlying
                            // harness type "B".
                            // For a split harness "B.A" connected through a harness connector "X", when a harness link is placed on a harness entry "A"
                            // in subsheet B and entry "X" in subsheet C - where C has a child D: D refers to C.X. In this case an overlapping prefix
                            // can arise for C.X.A. Hence the sub-harness connector instance name is skipped.
                            srcHarnessEntriesPath = srcHarnessEntriesPath.Skip(1).ToArray();
                            break;
                        }
                    }
                }

                if (srcHarnessEntriesPath != null)
                {
                    // The matched entries are reversed before building the HarnessEntriesPath, so
                    // they run opposite to the order
                    // DoesHarnessTypeContainGivenHarnessEntriesPathString returned.
                    var reversedHarnessEntriesPath = Enumerable.Reverse(srcHarnessEntriesPath).ToList();
                    var harnessEntriesPath_ = new HarnessEntriesPath(reversedHarnessEntriesPath.Select(harEntryDef => harEntryDef.Value),
                        reversedHarnessEntriesPath.Select(harEntryDef => harEntryDef.HarnessType));
                    return new OutLinkInfo(Layer3Id.Create(), NetLabelSchematicObjectId, dstNetLabel, dstHierarchyPath,
                        busSignalIndex ?? srcNetHierLevel, harnessEntriesPath_);
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null when the two label texts are not a dotted prefix and suffix of each other.
        /// The path length is set only for harness creations.
        /// </summary>
        private static string GetHarnessEntriesPathStringToFind(ConnectionType srcConnectionType, string srcNetLabelText, string dstNetLabelText,
            HarnessEntriesPath harnessEntriesPath, SignalType creationSignalType, out int? harnessEntriesPathToFindLength)
        {
            string harnessEntriesPathStringToFind = null;
            harnessEntriesPathToFindLength = null;
            switch (srcConnectionType)
            {
                case ConnectionType.eNet:
                case ConnectionType.eBus:
                    // For a scalar or a bus net label in a sheet located at a higher heirarchy,
                    // look for occurrences of signal harness connections pointing to harness names whose harness entries path
                    // components if extracted from right to left and combined should exactly match this up net label's name.
                    // Example: -(or)=HarnessType1.NetLabelName1, harness entry HE1 leads to HarnessType1,
                    // NetLabelName1 in a child sheet results in finding NetLabelName1.HE1 in a parent sheet.
                    if (srcNetLabelText.StartsWith(dstNetLabelText + ".", StringComparison.OrdinalIgnoreCase))
                    {
                        harnessEntriesPathStringToFind = srcNetLabelText.Substring((dstNetLabelText + ".").Length);
                    }
                    break;
                case ConnectionType.eSignalHarness:
                    bool atLeastOneDotMatched = false;
                    // For a scalar or a bus net label in a sheet located at a higher heirarchy,
                    // look for occurrences of signal harness connections pointing to harness names whose harness entries path
                    // components if extracted from right to left and combined should exactly match this net label's name suffix.
                    // Example: -(or)=HarnessType1.NetLabelName1, signal harness HarnessType1.HE2 leads to HarnessType2, harness entry HE2 leads to HarnessType1
                    // NetLabelName1 in a child sheet results in finding NetLabelName1.HE2.HE1 in a parent sheet.
                    if (srcNetLabelText.StartsWith(dstNetLabelText + ".", StringComparison.OrdinalIgnoreCase))
                    {
                        var suffix = srcNetLabelText.Substring((dstNetLabelText + ".").Length);
                        foreach (var splittedSuffix in Enumerable.Reverse(suffix.Split('.')))
                        {
                            atLeastOneDotMatched = true;
                            // Suffix parts are pushed right to left onto the path. If TryPush
                            // fails the loop ends early.
                            if (!harnessEntriesPath.TryPush(splittedSuffix, string.Empty, out harnessEntriesPath))
                            {
                                break;
                            }
                        }
                    }
                    // For a signal harness net label in a sheet located at a higher heirarchy,
                    // look for signal harness connections whose harness names if extracted from right to left and
                    // matches exactly with this net label's name and harness entries path components
                    // in the reverse order.
                    // Example: "HarnessType1.NetLabelName1"-(or)~HarnessType1.HE1, harness entry HE1 leads to HarnessType1,
                    // NetLabelName1.HE1 in a child sheet results in finding NetLabelName1 in a parent sheet.
                    else if (dstNetLabelText.StartsWith(srcNetLabelText + ".", StringComparison.OrdinalIgnoreCase))
                    {
                        var dstNetLabelTextSuffix = dstNetLabelText.Substring((srcNetLabelText + ".").Length);
                        foreach (var splittedsuffix in dstNetLabelTextSuffix.Split('.'))
                        {
                            atLeastOneDotMatched = true;
                            // Each dot part of the destination suffix, left to right, must equal
                            // the current top of the path. For example, with path top "HE1",
                            // destination "N.HE1" over source "N" pops "HE1". A mismatch or an
                            // empty path sets the path to null, so no string is returned.
                            if ((harnessEntriesPath.Count != 0) && splittedsuffix.Equals(harnessEntriesPath.Peek(), StringComparison.OrdinalIgnoreCase))
                            {
                                harnessEntriesPath = harnessEntriesPath.Pop();
                            }
                            else
                            {
                                harnessEntriesPath = null;
                                break;
                            }
                        }
                    }

                    // When neither label's text starts with the other's plus a dot, no part was
                    // matched, and null is returned even though the path is still set.
                    if (harnessEntriesPath != null && atLeastOneDotMatched)
                    {
                        harnessEntriesPathStringToFind = ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(harnessEntriesPath, null, 0);
                        // Only harness creations limit the match to the remaining path length.
                        // Other creations leave the length null.
                        if (creationSignalType == SignalType.eHarness)
                        {
                            harnessEntriesPathToFindLength = harnessEntriesPath.Count;
                        }
                    }
                    break;
            }
            return harnessEntriesPathStringToFind;
        }

        private static bool ShouldTraceToFloatingNetLabel(ConnectionType srcConnectionType, BusSignals srcNetLabelSignals, string dstNetLabelText,
            SignalsCreator signalsCreator, OutLinkInfo srcOutLink)
        {
            switch (srcConnectionType)
            {
                case ConnectionType.eNet:
                    // In case of a net source, any floating net label in any hierarchy level
                    // that contains the traced text will be found since all are at hierarchy level 0.
                    return true;
                case ConnectionType.eBus:
                    // A null index means no single member is traced, so no floating label matches.
                    if (srcOutLink.BusSignalIndex is int busSignalIndex)
                    {
                        // In case of a bus net label, look for any floating scalar net label in any hierarchy level that
                        // contains any of the signals individually.
                        return !ConnectionSignalUtils.IsWideOrBusSignalCreationIndex(busSignalIndex) &&
                            dstNetLabelText.Equals(srcNetLabelSignals.GetSignalName(busSignalIndex), StringComparison.OrdinalIgnoreCase);
                    }
                    break;
                case ConnectionType.eSignalHarness:
                    // A null path gives no name to compare against, so no floating label matches.
                    if (srcOutLink.HarnessEntriesPath is HarnessEntriesPath harnessEntriesPath)
                    {
                        // In case of a bus net label or a signalharness net label (that are potentially driven
                        // by a signal harness for which the label contains its name twice), multiple lookups happen
                        // for floating net labels because they may have the signal harness connection on them
                        // for which the traced text is the net label name.
                        // These lookups include ones that uses a harness entries path from destination signal harnesses
                        // (on wires/connections) to net labels. For instance, a top-most bus net label would have the traced
                        // text as the name of its preceding, lowest-level connected signal harness connection.
                        // This also includes lookups that use a harness entries path from source net labels
                        // (on the top-most net label or on a net label pointed by a signal harness) to destination signal
                        // harnesses connected to net labels (through wires/connections or attached to a net label pointed
                        // by a signal harness).
                        // In this case need to look for floating net labels in any hierarchy level with text equaling this
                        // case's net label name suffixed with the harness entries path at least from the next harness level
                        // onwards and everything above that including even the traced text.
                        return signalsCreator.GetCreationSignalType() != SignalType.eHarness &&
                            dstNetLabelText.Equals(srcNetLabelSignals.RawText + "." + ConnectionSignalUtils.GetHarnessEntriesPartOfSignalName(harnessEntriesPath,
                            srcOutLink.BusSignalIndex, 0), StringComparison.OrdinalIgnoreCase);
                    }
                    break;
            }
            return false;
        }
    }
}
