using System.Collections.Generic;

namespace Melnotro.Comparison.Contracts.Report
{
    /// <summary>
    /// Represents document comparison result.
    /// </summary>
    public class OutputData
    {
        /// <summary>
        /// List of entities to be included in the report.
        /// </summary>
        public IDocumentChanges DocumentChanges { get; set; }

        /// <summary>
        /// Stays null unless net changes are assigned.
        /// </summary>
        public IEnumerable<IChangesContainer> NetsChanges { get; set; }
    }
}
