/*
 * Logical section of the report: relative project paths, change groups (omitted while null), the
 * per-document changes and the changed nets.
 */
namespace Melnotro.Comparison.Serialization
{
    public class LogicalChangesReport
    {
        public string BaseProject { get; set; }

        public string Project { get; set; }

        public ChangesGroup[] ChangesGroups { get; set; }

        public bool ShouldSerializeChangesGroups()
        {
            return ChangesGroups != null;
        }

        public DocumentChanges[] Documents { get; set; }

        public ChangedNet[] Nets { get; set; }
    }
}
