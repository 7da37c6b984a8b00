// Stand-in for the host's interop interface Differences.Interfaces.IDifference_HierarchicalObject.
namespace Differences.Interfaces
{
    public interface IDifference_HierarchicalObject
    {
    }
}
