// Stand-in for the host's interop interface RT_ClientServerInterface.IServerRecord.
namespace RT_ClientServerInterface
{
    public interface IServerRecord
    {
        string GetName();
    }
}
