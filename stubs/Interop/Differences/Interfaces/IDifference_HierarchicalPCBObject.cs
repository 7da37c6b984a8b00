// Stand-in for the host's interop interface Differences.Interfaces.IDifference_HierarchicalPCBObject.
namespace Differences.Interfaces
{
    public interface IDifference_HierarchicalPCBObject
    {
    }
}
