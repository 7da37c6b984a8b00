// Stand-in for the host's interop enum Rt_EDMS.TEDM_SpecialString.
namespace Rt_EDMS
{
    public enum TEDM_SpecialString
    {
        eItem,
        eItemRevision,
        eItemAndRevision,
        eItemRevisionBase,
        eItemRevisionLevel1,
        eItemRevisionLevel1AndBase,
        eItemRevisionLevel2,
        eItemRevisionLevel2AndLevel1
    }
}
