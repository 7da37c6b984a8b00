// Stand-in for the host's interop enum Differences.Interfaces.TSynchronizeDecision.
namespace Differences.Interfaces
{
    public enum TSynchronizeDecision
    {
    }
}
