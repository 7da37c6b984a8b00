// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Helpers.GraphicConnectionHelper: connection branch helpers.
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.SystemDesign.GraphicalObjects.Implementation.Connection;
using Melnotro.Designer.SystemDesign.LogicalObjects.Implementation.Modules;

namespace Melnotro.Designer.SystemDesign.Helpers
{
    public static class GraphicConnectionHelper
    {
        public static bool IsStartOfConnectionBranch(ConnectionDocumentItem connection) => connection.IsBranchStart;

        /// <summary>The entries of the logical connection that the branch does not reach.</summary>
        public static IEnumerable<ModuleEntry> GetRemainEntries(ConnectionDocumentItem connection) =>
            connection.LogicalConnection.Entries.Except(connection.Entries).ToArray();
    }
}
