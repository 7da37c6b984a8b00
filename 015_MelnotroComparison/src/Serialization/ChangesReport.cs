/*
 * Top-level report joining the logical and the physical change sections.
 */
using Newtonsoft.Json.Linq;

namespace Melnotro.Comparison.Serialization
{
    public class ChangesReport
    {
        public LogicalChangesReport LogicalChanges { get; set; }

        public PhysicalChangesReport PhysicalChanges { get; set; }
    }
}
