// Stand-in for the host's interop interface Rt_EDMS.IULB_ItemRevision.
namespace Rt_EDMS
{
    public interface IULB_ItemRevision
    {
        string GetGUID();
        string GetItemGUID();
        string GetFolderGUID();
        string GetContentTypeGUID();
        string GetName();
        string GetHRID();
        string GetDescription();
        string GetRevisionId();
        double GetLastModifiedDate();
        string GetCreatedByName();
        string GetLifeCycleStateGUID();
        string GetItemHRID();
        bool GetIsActive();
        string GetParameterByName(string name);
        System.Threading.Tasks.Task<EDM_TaskResult<IULB_ItemRevisionLink[]>> GetChildItemRevisionLinks(EDMS_TYPES.EDMD_ULB_SUBITEMS_API_LEVEL level);
        System.Threading.Tasks.Task<EDM_TaskResult<IULB_File[]>> GetFiles(EDMS_TYPES.EDMD_ULB_VIEWTYPE viewType);
        string GetCachePath();
        bool GetIsApplicable();
        double GetCreatedDate();
        double GetReleaseDate();
    }
}
