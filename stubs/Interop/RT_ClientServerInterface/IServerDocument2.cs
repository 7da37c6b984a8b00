// Stand-in for the host's interop interface RT_ClientServerInterface.IServerDocument2.
namespace RT_ClientServerInterface
{
    public interface IServerDocument2 : IServerDocument
    {
        string GetDisplayName();
        void SetDisplayName(string displayName);
    }
}
