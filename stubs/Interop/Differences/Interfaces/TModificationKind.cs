// Stand-in for the host's interop enum Differences.Interfaces.TModificationKind.
namespace Differences.Interfaces
{
    public enum TModificationKind
    {
        eAddedObject,
        eRemovedObject,
        eModifiedObject
    }
}
