// Stand-in for the host's interop struct RT_ClientServerInterface.TLoginOptionSet.
namespace RT_ClientServerInterface
{
    public struct TLoginOptionSet
    {
    }
}
