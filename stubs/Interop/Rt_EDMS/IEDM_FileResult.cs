// Stand-in for the host's interop interface Rt_EDMS.IEDM_FileResult: the outcome of a vault file request and the folder it left the files in.
namespace Rt_EDMS
{
    public interface IEDM_FileResult : IEDM_Result
    {
        string GetFilePath();
    }
}
