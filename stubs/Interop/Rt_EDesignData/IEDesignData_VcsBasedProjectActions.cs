// Stand-in for the host's interop interface Rt_EDesignData.IEDesignData_VcsBasedProjectActions.
namespace Rt_EDesignData
{
    public interface IEDesignData_VcsBasedProjectActions
    {
        bool CloneDialog(Rt_EDMS.IEDMS_ManagedProject sourceProject, out RT_VcsInterfaces.IVcsDesignVault vcsDesignVault, out string name, out string workingCopyDir,
            out string repositoryPath, out string guid, out string type, out RT_CommonInterfaces.IInterfaces parameters);
    }
}
