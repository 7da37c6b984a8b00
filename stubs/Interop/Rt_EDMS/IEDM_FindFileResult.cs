// Stand-in for the host's interop interface Rt_EDMS.IEDM_FindFileResult.
namespace Rt_EDMS
{
    public interface IEDM_FindFileResult
    {
        bool GetSuccess();
        string GetFilePath();
    }
}
