// Stand-in for the host's interop enum Differences.Interfaces.TDifferenceKind.
namespace Differences.Interfaces
{
    public enum TDifferenceKind
    {
    }
}
