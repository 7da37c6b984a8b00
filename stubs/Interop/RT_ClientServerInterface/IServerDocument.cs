// Stand-in for the host's interop interface RT_ClientServerInterface.IServerDocument.
namespace RT_ClientServerInterface
{
    public interface IServerDocument
    {
        string GetKind();
        string GetFileName();
    }
}
