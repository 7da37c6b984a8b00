/*
 * Holds the change record for one design object, which can also serve as an item in a net's
 * changes. Next to the base and current objects kept by the generic container, it carries a
 * settable NetItemChangesKind.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using RT_Workspace;

namespace Melnotro.Comparison.LogicalChangesReport
{
    public class ObjectChanges : ChangesContainer<IDMObject>, INetItemChanges
    {
        public ObjectChanges(IDMObject baseObject, IDMObject obj, ChangesKind changesKind, IChangesContainer owner, 
            string uniqueIdPath, string handle, string displayText)
            : base(baseObject, obj, changesKind, owner, uniqueIdPath, handle, displayText)
        { }

        public NetItemChangesKind NetItemChangesKind { get; set; }
    }
}
