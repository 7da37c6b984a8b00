// Stand-in for the host's interop interface Rt_EDMS.IEDMS_ManagedProject: a managed project as the host's dialogs take it.
namespace Rt_EDMS
{
    public interface IEDMS_ManagedProject
    {
        string GetHRID();
    }
}
