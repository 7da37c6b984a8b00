// Stand-in for the host's interop interface Rt_EDesignData.IEDesignData.
namespace Rt_EDesignData
{
    public interface IEDesignData
    {
        bool GetDefaultVaultFolderInfo(Rt_EDMS.IEDMS_Vault vault, string contentTypeGuid, out string folderGuid, out string folderPath);
        IEDesignData_GUIActions GetGUIActions();
        void DeleteItems(bool askConfirmation, string vaultGuid, RT_CommonInterfaces.IStrings itemGuids, RT_CommonInterfaces.IStrings itemNames);
        IEDesignData_ReleaseManager GetState_ReleaseManager();
    }
}
