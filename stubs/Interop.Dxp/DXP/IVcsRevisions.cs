// Stand-in for the host's interop interface DXP.IVcsRevisions.
namespace DXP
{
    public interface IVcsRevisions
    {
        int GetCount();
        IVcsRevisionInfo GetItems(int index);
    }
}
