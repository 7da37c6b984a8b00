// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.LogicalObjects.Editing.LogicalCommandBuilder: collects the logical commands of an edit as text.
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.SystemDesign.Interfaces.Editing;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;

namespace Melnotro.Designer.SystemDesign.LogicalObjects.Editing
{
    public class LogicalCommandBuilder
    {
        private readonly List<object> commands = new List<object>();

        public LogicalCommandBuilder(IPropertyCommandService propertyCommandService, object context)
        {
        }

        public void RemoveEntry(BaseLogicalObject entry, bool removeConnections) => commands.Add($"RemoveEntry {entry?.Id} {removeConnections}");

        public void RemoveConnection(LogicalConnection connection) => commands.Add($"RemoveConnection {connection?.Id}");

        public void UpdateConnection(LogicalConnection connection, IEnumerable<ModuleEntry> entries) => commands.Add($"UpdateConnection {connection?.Id} {string.Join(",", entries.Select(e => e.Id))}");

        /// <summary>All logical commands as one list, or null when there are none.</summary>
        public object GetMultiCommand() => commands.Count == 0 ? null : commands;
    }
}
