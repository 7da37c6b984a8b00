// Stand-in for the host's interop enum DXP.TVcsResult.
namespace DXP
{
    public enum TVcsResult
    {
        tvcs_res_K_Ok,
        tvcs_res_E_Fail,
        tvcs_res_E_NotImpl
    }
}
