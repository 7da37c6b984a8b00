// Stand-in for the host's interop interface Rt_EDMS.IEDMS_FilesFileType.
namespace Rt_EDMS
{
    public interface IEDMS_FilesFileType
    {
        void AssignFileToFileType(string fileName);
    }
}
