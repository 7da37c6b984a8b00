// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ProjectsService.
namespace Rt_EDMS
{
    public interface IEDMS_ProjectsService
    {
        IEDMS_ProjectsPreferences GetPreferences();
        IEDMS_ManagedProject GetProjectByGUID(string projectGuid, out string error);
    }
}
