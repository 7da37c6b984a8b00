// Stand-in for the host's interop interface Differences.Interfaces.IDifferenceManager.
namespace Differences.Interfaces
{
    public interface IDifferenceManager
    {
    }
}
