// Stand-in for the host's interop set type RT_Workspace.TWorkspaceObjectIdSet: a set of workspace object kinds.
using System.Collections.Generic;

namespace RT_Workspace
{
    public struct TWorkspaceObjectIdSet
    {
        private HashSet<TWorkspaceObjectId> values;

        public TWorkspaceObjectIdSet(IEnumerable<TWorkspaceObjectId> values)
        {
            this.values = new HashSet<TWorkspaceObjectId>(values);
        }

        public IEnumerable<TWorkspaceObjectId> GetValues() => values ?? (IEnumerable<TWorkspaceObjectId>)new TWorkspaceObjectId[0];
    }
}
