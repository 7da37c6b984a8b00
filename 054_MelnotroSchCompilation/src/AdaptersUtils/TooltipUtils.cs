/*
 * Builds tooltip text for a net of a logical document, pairing the net name with the physical
 * signal names it matches. Matches are sorted by full name, and the tooltip's wording depends on
 * how many there are and whether a room is given.
 */
using System;
using System.Linq;
using System.Text;
using Melnotro.Sch.Compilation.Adapters;

namespace Melnotro.Sch.Compilation.AdaptersUtils
{
    public static class TooltipUtils
    {
        public static string GetNetTooltipText(NetAdapter net, string physicalRoomName)
        {
            var sb = new StringBuilder();

            // Nets not owned by a logical document get an empty tooltip.
            if (net.DM_OwnerDocument() is DocumentLogicalAdapter logicalDocument)
            {
                // With no room given, all matching physical signals across the project are listed.
                if (string.IsNullOrEmpty(physicalRoomName))
                {
                    var matchingPhysicalSignals =
                        LogicalPhysicalNetsMatcher.GetMatchingPhysicalSignals(net, logicalDocument.Project)
                            .OrderBy(phySignal => phySignal.FullNameInfo.FullName)
                            .ToList();

                    // With no match, only the net name is shown.
                    if (matchingPhysicalSignals.Count == 0)
                    {
                        sb.Append(net.Signal.FullNameInfo.FullName + " (Net Name)");
                    }
                    else if (matchingPhysicalSignals.Count == 1)
                    {
                        // A single match whose name equals the net name, ignoring case, is shown
                        // once with a combined label. Otherwise both names appear, on separate
                        // lines.
                        if (net.Signal.FullNameInfo.FullName.Equals(matchingPhysicalSignals[0].FullNameInfo.FullName,
                            StringComparison.OrdinalIgnoreCase))
                        {
                            sb.Append(net.Signal.FullNameInfo.FullName + " (Net Name/Physical Name)");
                        }
                        else
                        {
                            sb.AppendLine(net.Signal.FullNameInfo.FullName + " (Net Name)");
                            sb.Append(matchingPhysicalSignals[0].FullNameInfo.FullName + " (Physical Name)");
                        }
                    }
                    else
                    {
                        sb.AppendLine(net.Signal.FullNameInfo.FullName + " (Net Name)");
                        // At most three physical names are listed, so five matches show three
                        // followed by " and 2 more...".
                        sb.Append(string.Join(", ", matchingPhysicalSignals.Take(3).Select(phySignal => phySignal.FullNameInfo.FullName)));
                        if (matchingPhysicalSignals.Count > 3)
                        {
                            sb.Append(string.Format(" and {0} more...", matchingPhysicalSignals.Count - 3));
                        }

                        sb.Append(" (Physical Names)");
                    }
                }
                else
                {
                    // With a room name, only the physical document of that room, matched ignoring
                    // case, is used, and only the first sorted match is shown. An unknown room or
                    // no match gives an empty tooltip.
                    var physicalDocument = logicalDocument.GetDocumentPhysicalAdapters().FirstOrDefault(docPhysical => 
                        physicalRoomName.Equals(docPhysical.DM_PhysicalRoomName(), StringComparison.OrdinalIgnoreCase));
                    if (physicalDocument != null)
                    {
                        var matchingPhysicalSignals =
                            LogicalPhysicalNetsMatcher
                                .GetMatchingPhysicalSignals(net, logicalDocument.Project, physicalDocument.HierarchyPath)
                                .OrderBy(phySignal => phySignal.FullNameInfo.FullName)
                                .ToList();

                        var matchedPhysicalSignal = matchingPhysicalSignals.FirstOrDefault();
                        if (matchedPhysicalSignal != null)
                        {
                            sb.Append(matchedPhysicalSignal.FullNameInfo.FullName + " (Physical Name)");
                        }
                    }
                }
            }

            return sb.ToString();
        }
    }
}
