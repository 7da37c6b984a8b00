// Stand-in for the host's interop interface Rt_EDMS.IEDMS_VaultFileCache.
namespace Rt_EDMS
{
    public interface IEDMS_VaultFileCache
    {
        IEDM_AsyncFileResult GetCachedFilesForItemRevision(IEDMS_Vault vault, string itemRevisionGuid, TEDMS_VaultFlags flags, IEDM_AsyncCallback callback, object data);
        bool IsRevisionDirectoryExists(string vaultGuid, string itemRevisionGuid);
        IEDM_FindFileResult OfflineFindFirstFilePath(string vaultGuid, string itemRevisionGuid, TULB_ReleasedFileType fileType, string fileExtension);
        string GetCacheBasePath();
    }
}
