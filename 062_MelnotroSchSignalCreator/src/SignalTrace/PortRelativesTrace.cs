/*
 * Decides which same-named objects a traced signal can reach and how the resulting link is
 * indexed, without knowing what kind of object sits on the far side. GetMatchingPortRelatives
 * gathers candidate (Layer2Id, Layer2Id) pairs through lookup callbacks that the caller supplies.
 * GetOutLinkToUse then checks one candidate's signals against the source and builds the link
 * through a factory callback, or returns null to reject it. Both branch on the source
 * ConnectionType and read the optional bus signal index, in which -2 and -1 are handled specially.
 * The class holds no state; PortsTrace passes in the port collector's lookups and a PortInfo
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Collectors;
using Melnotro.Sch.Core.Design;
using Melnotro.Sch.Core.Model;
using Melnotro.Sch.Layer2Base.Design;
using Melnotro.Sch.SignalCreator.Model;
using Melnotro.Sch.SignalCreator.Signals;
using Melnotro.Sch.SignalCreator.Utils;

namespace Melnotro.Sch.SignalCreator.SignalTrace
{
    public static class PortRelativesTrace
    {
        /// <summary>
        /// Returns a sequence of candidate pairs joined with Concat. The lookup callbacks run while
        /// the sequence is being built, and Concat does not remove duplicates, so a pair returned
        /// by more than one lookup appears more than once. Any ConnectionType other than net,
        /// signal harness or bus gives an empty sequence.
        /// </summary>
        public static IEnumerable<(Layer2Id, Layer2Id)> GetMatchingPortRelatives(ConnectionType srcConnectionType,
                                                                                 BusSignals srcPortRelativeSignals,
                                                                                 Func<Layer2Id, bool> predicateToGetPortRelatives,
                                                                                 Func<string,
                                                                                          Func<Layer2Id, bool>,
                                                                                          IEnumerable<(Layer2Id, Layer2Id)>>
                                                                                     getPortRelativeOccurrences,
                                                                                 Func<string,
                                                                                          Func<Layer2Id, bool>,
                                                                                          string,
                                                                                          IEnumerable<string>>
                                                                                     getPortRelativesNamesByBusPrefix,
                                                                                 int? busSignalIndex,
                                                                                 bool matchByRawValueOnly)
        {
            switch (srcConnectionType)
            {
                case ConnectionType.eNet:
                case ConnectionType.eSignalHarness:
                    // Nets and signal harnesses match only on the exact raw text of the source
                    // label.
                    return getPortRelativeOccurrences(srcPortRelativeSignals.RawText, predicateToGetPortRelatives);

                case ConnectionType.eBus:
                    IEnumerable<(Layer2Id, Layer2Id)> result =
                        getPortRelativeOccurrences(srcPortRelativeSignals.RawText, predicateToGetPortRelatives);

                    // The extra lookups run only when raw-value matching is off and a bus index is
                    // present and is not -2; otherwise a bus matches on raw text alone, like a
                    // net. When they do run, names that share the bus prefix are added. If the
                    // index is also not -1, the single signal at that index is looked up as well.
                    if (!matchByRawValueOnly && busSignalIndex.HasValue && busSignalIndex != -2)
                    {
                        // might be trying to connect buses with different prefixes (e.g. BIZ[1..10] to Biz[1..10])
                        IEnumerable<string> portRelativesNames = getPortRelativesNamesByBusPrefix(srcPortRelativeSignals.BusPrefix,
                                                                                                  predicateToGetPortRelatives,
                                                                                                  srcPortRelativeSignals.RawText);
                        // Each prefix-compatible name costs one more occurrence lookup.
                        foreach (string portRelativesName in portRelativesNames)
                            result = result.Concat(getPortRelativeOccurrences(portRelativesName,
                                                                              predicateToGetPortRelatives));

                        // might be trying to connect a bit of a bus (e.g. Biz4 to BIZ[1..10])
                        if (busSignalIndex.Value != -1)
                            result = result.Concat(getPortRelativeOccurrences(srcPortRelativeSignals.GetSignalName(busSignalIndex.Value),
                                                                              predicateToGetPortRelatives));
                    }

                    return result;

                default:
                    return Enumerable.Empty<(Layer2Id, Layer2Id)>();
            }
        }

        /// <summary>
        /// Returns the link to create for one destination, or null when the destination should be
        /// skipped. The link is built by the caller's createOutLink, so the concrete OutLinkInfo
        /// type stays with the caller. Unlisted connection types, and every case that reaches a
        /// break, end in null.
        /// </summary>
        public static OutLinkInfo GetOutLinkToUse(ConnectionType srcConnectionType,
                                                  BusSignals srcPortRelativeSignals,
                                                  PartBase dstPortRelative,
                                                  BusSignals dstPortRelativeSignals,
                                                  int? busSignalIndex,
                                                  HarnessEntriesPath harnessEntriesPath,
                                                  Func<int?, HarnessEntriesPath, OutLinkInfo> createOutLink)
        {
            switch (srcConnectionType)
            {
                case ConnectionType.eNet:
                    if (dstPortRelativeSignals.IsBusSignalsLabel())
                    {
                        // A single net that reaches a bus label connects to the bit whose name
                        // equals the net's raw text. A result of -1 produces no link. A non-bus
                        // destination is linked with no index.
                        int busSignalIdx = dstPortRelativeSignals.GetSignalIdx(srcPortRelativeSignals.RawText);
                        if (busSignalIdx != -1)
                            return createOutLink(busSignalIdx, null);
                    }
                    else
                        return createOutLink(null, null);
                    break;

                case ConnectionType.eBus:
                    // A bus that reaches a bus label goes through the index checks below. A bus
                    // that reaches a non-bus destination is linked without an index only when an
                    // index is present and is not a wide/bus creation index.
                    if (dstPortRelativeSignals.IsBusSignalsLabel())
                    {
                        // With a usable index, the bit is remapped onto the destination bus.
                        // Without one (absent or -2), the link is made only when the destination's
                        // name equals the source's raw text ignoring case, and the index is passed
                        // on unchanged.
                        if (busSignalIndex.HasValue && busSignalIndex != -2)
                        {
                            // if is going to channel 1 of a wide port to a bus port relative then we also connect the other channels
                            int? busSignalIndexToUse = TraceHelper.GetBusSignalIndexToUse(srcPortRelativeSignals,
                                                                                          dstPortRelativeSignals,
                                                                                          busSignalIndex.Value);
                            if (busSignalIndexToUse.HasValue)
                                return createOutLink(busSignalIndexToUse, null);

                            // if is going to a bus of another size we shouldn't create an out link
                            // but if is going to a wide port relative we either handle in the above if
                            // or the porte relative is not wide and we should just add the out link
                            // e.g. is going from port S[1..10] to port S[11..20] or to the first bit of the bus port relative like S1 -> BIZ[1..10]
                            return null;
                        }
                        else if (dstPortRelative.GetName().Equals(srcPortRelativeSignals.RawText,
                                                                  StringComparison.OrdinalIgnoreCase))
                            return createOutLink(busSignalIndex, null);
                    }
                    else if (busSignalIndex.HasValue &&
                             !ConnectionSignalUtils.IsWideOrBusSignalCreationIndex(busSignalIndex.Value))
                        return createOutLink(null, null);

                    break;

                case ConnectionType.eSignalHarness:
                    // A harness source connects only to a non-bus destination, and this is the
                    // only case that keeps the harness path on the new link.
                    if (!dstPortRelativeSignals.IsBusSignalsLabel())
                        return createOutLink(busSignalIndex, harnessEntriesPath);
                    break;
            }

            return null;
        }
    }
}
