// Stand-in for the host's interop enum Rt_Util.TMeasureUnit.
namespace Rt_Util
{
    public enum TMeasureUnit
    {
        cUnitMil,
        cUnitMM,
        cUnitIN,
        cUnitCM,
        cUnitDXP,
        cUnitM
    }
}
