/*
 * Renumbers repeated sheet symbol entries under each schematic entry by position rather than by
 * value. Within a run of consecutive entries sharing an instance name (ignoring case), the first
 * gets 1 and each following one gets the next integer, whatever its own channel value. The channel
 * value only decides the order inside the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    public class ChannelsDetailsUpdaterOldIndexing : IChannelsDetailsUpdater
    {
        public void Run(IEnumerable<SchematicEntry> schematicEntries)
        {
            foreach (var schematicEntry in schematicEntries)
            {
                var prevInstanceName = string.Empty;
                var nextGlobalIndex = 1;

                var sortedInfos = schematicEntry.GetParentSchematicsInfos()
                    .OrderBy(info => info.InstanceName, StringComparer.OrdinalIgnoreCase)
                    .ThenBy(info => info.ChannelValue);

                foreach (var sortedInfo in sortedInfos)
                {
                    if (sortedInfo.ComesFromRepeatSheetSymbol)
                    {
                        var currInstanceName = sortedInfo.InstanceName;

                        // Example: three entries named A get 1, 2 and 3, and a following B
                        // restarts at 1.
                        if (currInstanceName.Equals(prevInstanceName, StringComparison.OrdinalIgnoreCase))
                        {
                            sortedInfo.UpdateChannelDetails(nextGlobalIndex);
                            nextGlobalIndex++;
                        }
                        else
                        {
                            sortedInfo.UpdateChannelDetails(1);
                            prevInstanceName = currInstanceName;
                            nextGlobalIndex = 2;
                        }
                    }
                    else
                    {
                        // A non-repeat entry breaks the run, so the next repeat entry starts at 1
                        // even if its name matches the previous one.
                        prevInstanceName = string.Empty;
                        nextGlobalIndex = 1;
                    }
                }
            }
        }
    }
}
