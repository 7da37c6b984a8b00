// Stand-in for the host's interop interface Rt_EDMS.IULB_File.
namespace Rt_EDMS
{
    public interface IULB_File
    {
        string GetRemoteFileName();
        IULB_FileVersion[] GetFileVersions();
    }
}
