// Stand-in for the host's interop enum Rt_EDMS.TULB_RevisionSequence.
namespace Rt_EDMS
{
    public enum TULB_RevisionSequence
    {
        rsNumericZero,
        rsNumericOne,
        rsAlphaUpper,
        rsAlphaLower,
        rsASMEY35_14M
    }
}
