// Stand-in for the host's interop interface Differences.Interfaces.IDifference_HierarchicalSCHObject.
namespace Differences.Interfaces
{
    public interface IDifference_HierarchicalSCHObject
    {
    }
}
