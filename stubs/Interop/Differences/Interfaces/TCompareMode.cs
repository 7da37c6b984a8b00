// Stand-in for the host's interop enum Differences.Interfaces.TCompareMode.
namespace Differences.Interfaces
{
    public enum TCompareMode
    {
        cmLogical,
        cmPhysical
    }
}
