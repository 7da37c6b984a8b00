// Stand-in for the host's interop interface DXP.IClient: the same client object as RT_ClientServerInterface.IClient.
namespace DXP
{
    public interface IClient : RT_ClientServerInterface.IClient
    {
    }
}
