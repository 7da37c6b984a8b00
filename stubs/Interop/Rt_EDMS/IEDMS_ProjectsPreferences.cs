// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ProjectsPreferences.
namespace Rt_EDMS
{
    public interface IEDMS_ProjectsPreferences
    {
        bool GetManagedProjectLocalPath(string userGuid, string managedProjectGuid, out string localPath);
    }
}
