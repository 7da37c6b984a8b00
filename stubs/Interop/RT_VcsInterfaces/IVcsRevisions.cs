// Stand-in for the host's interop interface RT_VcsInterfaces.IVcsRevisions: a project's known VCS revisions, latest first.
namespace RT_VcsInterfaces
{
    public interface IVcsRevisions
    {
        int GetCount();
        IVcsRevision GetItems(int index);
    }
}
