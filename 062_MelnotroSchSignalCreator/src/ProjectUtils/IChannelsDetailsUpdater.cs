using System.Collections.Generic;
using Melnotro.Sch.Core.Design;

namespace Melnotro.Sch.SignalCreator.ProjectUtils
{
    /// <summary>
    /// Assigns the channel values of repeated sheet instances in the project structure's entries.
    /// </summary>
    public interface IChannelsDetailsUpdater
    {
        void Run(IEnumerable<SchematicEntry> schematicEntries);
    }
}
