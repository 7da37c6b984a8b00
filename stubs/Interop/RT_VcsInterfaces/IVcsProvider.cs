// Stand-in for the host's interop interface RT_VcsInterfaces.IVcsProvider.
namespace RT_VcsInterfaces
{
    public interface IVcsProvider
    {
        void SaveOptions();
    }
}
