// Stand-in for the host SDK's DXP.IEDMS_ManagedProjectsServiceHelper: calls on the projects service.
namespace DXP
{
    public static class IEDMS_ManagedProjectsServiceHelper
    {
        public static Rt_EDMS.IEDMS_ManagedProject GetProjectByGUID(Rt_EDMS.IEDMS_ProjectsService service, string projectGuid, out string error)
        {
            error = null;
            return service?.GetProjectByGUID(projectGuid, out error);
        }
    }
}
