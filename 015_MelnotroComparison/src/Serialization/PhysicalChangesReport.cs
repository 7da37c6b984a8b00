/*
 * Physical section of the report: relative base and target project paths plus the changed
 * documents.
 */
using Melnotro.Comparison.Contracts.Differences;

namespace Melnotro.Comparison.Serialization
{
    public class PhysicalChangesReport
    {
        public string BaseProject { get; set; }

        public string Project { get; set; }

        public DocumentChanges[] Documents { get; set; }
    }
}
