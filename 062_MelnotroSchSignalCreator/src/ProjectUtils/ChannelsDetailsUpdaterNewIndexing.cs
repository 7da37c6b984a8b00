/*
 * Renumbers the channel values of repeated sheet symbol entries under each schematic entry.
 * Entries are walked in instance-name order, then channel-value order. Within a run of consecutive
 * repeat entries that share an instance name (ignoring case), the assigned values strictly
 * increase, and no entry gets less than its own channel value. A non-repeat entry ends the current
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    public class ChannelsDetailsUpdaterNewIndexing : IChannelsDetailsUpdater
    {
        public void Run(IEnumerable<SchematicEntry> schematicEntries)
        {
            foreach (var schematicEntry in schematicEntries)
            {
                // Run state is kept per schematic entry; prevChannelValue holds the next free
                // value, one past the last value assigned.
                var prevInstanceName = string.Empty;
                var prevChannelValue = 0;

                var sortedInfos = schematicEntry.GetParentSchematicsInfos()
                    .OrderBy(info => info.InstanceName, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(info => info.ChannelValue);

                foreach (var sortedInfo in sortedInfos)
                {
                    if (sortedInfo.ComesFromRepeatSheetSymbol)
                    {
                        var currInstanceName = sortedInfo.InstanceName;
                        var currChannelValue = sortedInfo.ChannelValue;

                        if (currInstanceName.Equals(prevInstanceName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Example for one name with values 2, 2, 5: the first entry gets 2
                            // (next free is 3); the second, 2, is not above 3, so it gets 3 (next
                            // 4); the third, 5, exceeds 4 and keeps 5 (next 6).
                            if (currChannelValue > prevChannelValue)
                            {
                                sortedInfo.UpdateChannelDetails(currChannelValue);
                                prevChannelValue = currChannelValue + 1;
                            }
                            else
                            {
                                sortedInfo.UpdateChannelDetails(prevChannelValue);
                                prevChannelValue++;
                            }
                        }
                        else
                        {
                            // A new name starts a run at its own value, with negative values
                            // clamped to 0.
                            prevChannelValue = currChannelValue > 0 ? currChannelValue : 0;
                            sortedInfo.UpdateChannelDetails(prevChannelValue);

                            prevInstanceName = currInstanceName;

                            prevChannelValue++;
                        }
                    }
                    else
                    {
                        prevInstanceName = string.Empty;
                        prevChannelValue = 0;
                    }
                }
            }
        }
    }
}
