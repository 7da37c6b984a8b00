// Stand-in for the host's interop interface Rt_EDMS.IEDM_AsyncFileResult.
namespace Rt_EDMS
{
    public interface IEDM_AsyncFileResult : IEDM_AsyncResult
    {
        new IEDM_FileResult GetResult();
        IEDM_Context GetContext();
    }
}
