// Stand-in for the host's interop interface Rt_EDMS.IULB_FileVersion.
namespace Rt_EDMS
{
    public interface IULB_FileVersion
    {
        string GetUUID();
    }
}
