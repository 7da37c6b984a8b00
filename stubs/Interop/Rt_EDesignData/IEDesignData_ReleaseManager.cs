// Stand-in for the host's interop interface Rt_EDesignData.IEDesignData_ReleaseManager.
namespace Rt_EDesignData
{
    public interface IEDesignData_ReleaseManager
    {
        void ShowInVaultExplorer(string vaultGuid, string folderGuid, string itemGuid, string revisionGuid);
    }
}
