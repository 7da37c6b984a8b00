// Stand-in for the host's interop interface RT_ClientServerInterface.IReleaseResources: a document that releases its resources on close.
namespace RT_ClientServerInterface
{
    public interface IReleaseResources
    {
    }
}
