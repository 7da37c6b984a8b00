// Stand-in for the host's interop interface Rt_EDMS.IEDMS_Vault.
namespace Rt_EDMS
{
    public interface IEDMS_Vault
    {
        string GetVaultGUID();
        string GetSessionHandle();
        IULB_ItemsResult GetItemsByGuids(rt_basic.IInterfaceList itemGuids, enum_ItemsDataBy dataBy);
        string GetHRID();
        bool IsFeatureSupported(string featureName);
        IEDMS_UserDetails GetUserDetails();
        IEDM_AsyncResultList CreateAsyncResultList();
        bool IsItemRevisionPlanned(IULB_ItemRevision itemRevision);
        IULB_ItemsResult GetItemsByContentTypes(string contentTypeGuids, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
        IULB_ItemRevisionsResult GetItemRevisionsByGUID(string itemRevisionGuids, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
        IULB_ItemRevisionLinksResult GetItemRevisionLinks(string parentItemRevisionGuids, string childItemRevisionGuids, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
        IULB_FoldersResult GetFoldersByGUID(string folderGuids, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
        string GetHostName();
        bool GetEnabled();
        IULB_ItemsResult GetItemsByGUID(string itemGuids, TEDMS_GetOptions options, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
        IULB_ItemRevision ItemRevisionByGUID(string itemRevisionGuid);
        IULB_Item ItemByGUID(string itemGuid);
        string GetServiceURL();
        string GetCatalogURL();
        IULB_Folder FolderByHRID(string folderHrid, string parentFolderGuid);
        IULB_FoldersResult GetFoldersByFilter(IULB_FolderFilter filter, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
            bool GetIsAdminUser();
        IULB_LifeCycleState LifeCycleStateByGUID(string lifeCycleStateGuid);
        RT_CommonInterfaces.IInterfaces GetConfigurationItems(TConfigItemType itemType);
            int GetProjectReleaseCount(string managedProjectGuid);
        IEDMS_Release GetProjectRelease(string managedProjectGuid, int index);
        bool GetIsContentVault();
        System.Collections.Generic.IEnumerable<IEDMS_FileType> GetFileTypes();
        object GetULBItemRevision(string itemRevisionGuid);
        IEDMS_FilesFileType GetFilesFileType(string fileTypeId, System.DateTimeOffset since);
        System.Threading.Tasks.Task<EDM_TaskResult<string>> DownloadAsync(string fileVersionUuid, string directory, object callback, bool ensureCached, bool overwrite);
        IEDM_Context CreateAsyncContext();
    }
}
