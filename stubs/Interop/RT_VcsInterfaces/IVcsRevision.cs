// Stand-in for the host's interop interface RT_VcsInterfaces.IVcsRevision.
namespace RT_VcsInterfaces
{
    public interface IVcsRevision
    {
        string GetRevision();
    }
}
