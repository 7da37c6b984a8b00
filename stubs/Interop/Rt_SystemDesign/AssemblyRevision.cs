// Stand-in for the host's interop struct Rt_SystemDesign.AssemblyRevision.
namespace Rt_SystemDesign
{
    public struct AssemblyRevision
    {
    }
}
