/*
 * A change entry with no base or current object and no unique id path, so AddItem never merges it
 * by path; its kind text is passed in rather than derived.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using RT_Workspace;

namespace Melnotro.Comparison.LogicalChangesReport
{
    public class VirtualChanges : ObjectChanges
    {
        public VirtualChanges(
            ChangesKind changesKind,
            IChangesContainer owner,
            string handle,
            string displayText,
            string objectKindStr)
            : base(null, null, changesKind, owner, null, handle, displayText)
        {
            ObjectKindStr = objectKindStr;
        }

        public override string ObjectKindStr { get; }
    }
}
