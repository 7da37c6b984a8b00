// Stand-in for the host's interop interface RT_VcsInterfaces.IVcsProject.
using RT_ClientServerInterface;
using RT_VCSFileNames;

namespace RT_VcsInterfaces
{
    public interface IVcsProject
    {
        IDXPProject GetProject();
        IVcsDesignVault DesignVault();
        void Delete(IVcsFileNames fileNames);
        void GetOldPaths(IVcsFileNames fileNames, out IVcsFileNames oldFileNames);
    }
}
