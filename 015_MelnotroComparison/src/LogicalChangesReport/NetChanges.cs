/*
 * Holds the change record for one net, pairing its base and current versions. BaseNet and Net
 * expose the generic container's BaseObject and Object under net-specific names, and AddItem
 * defers entirely to the base container.
 */
using Melnotro.Comparison.Contracts;
using Melnotro.Comparison.Contracts.Report;
using RT_Workspace;

namespace Melnotro.Comparison.LogicalChangesReport
{
    public class NetChanges : ChangesContainer<INet>
    {
        public NetChanges(INet baseNet, INet net, ChangesKind changesKind, IChangesContainer owner, string uniqueIdPath, string handle, string caption)
            : base(baseNet, net, changesKind, owner, uniqueIdPath, handle, caption)
        { }

        public INet BaseNet => BaseObject;

        public INet Net => Object;

        public override void AddItem(ObjectChanges item)
        {
            base.AddItem(item);
        }
    }
}
