// Stand-in for the host's interop enum Pcbtypes.TRuleKind.
namespace Pcbtypes
{
    public enum TRuleKind
    {
    }
}
