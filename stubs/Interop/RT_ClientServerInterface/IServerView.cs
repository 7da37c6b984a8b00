// Stand-in for the host's interop interface RT_ClientServerInterface.IServerView.
namespace RT_ClientServerInterface
{
    public interface IServerView
    {
        bool GetIsPanel();
    }
}
