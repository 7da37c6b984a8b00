// Stand-in for the host's Melnotro.Vcs.Common.Classes.VCSRevisions: a list of a file's revisions.
using System.Collections.Generic;
using DXP;

namespace Melnotro.Vcs.Common.Classes
{
    public class VCSRevisions : IVcsRevisions
    {
        private readonly List<IVcsRevisionInfo> revisions = new List<IVcsRevisionInfo>();

        public void Add(IVcsRevisionInfo revision) => revisions.Add(revision);

        public int GetCount() => revisions.Count;

        public IVcsRevisionInfo GetItems(int index) => revisions[index];
    }
}
