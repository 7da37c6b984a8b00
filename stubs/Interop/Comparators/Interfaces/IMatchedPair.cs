// Stand-in for the host's interop interface Comparators.Interfaces.IMatchedPair.
namespace Comparators.Interfaces
{
    public interface IMatchedPair
    {
    }
}
