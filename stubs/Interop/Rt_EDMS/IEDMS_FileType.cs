// Stand-in for the host's interop interface Rt_EDMS.IEDMS_FileType.
namespace Rt_EDMS
{
    public interface IEDMS_FileType
    {
        string GetFileTypeDescription();
        string GetFileTypeId();
    }
}
