// Stand-in for the host's interop interface RT_VcsInterfaces.IVcsDesignVault.
namespace RT_VcsInterfaces
{
    public interface IVcsDesignVault
    {
        TRepositoryType GetRepositoryType();
        string GetManagedRepositoryGUID();
        string GetDefaultWorkingCopy();
        void SetDefaultWorkingCopy(string path);
        void SetRepositoryAddress(string address);
        IVcsProvider GetProvider();
    }
}
