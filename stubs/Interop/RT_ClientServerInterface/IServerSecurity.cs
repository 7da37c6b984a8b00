// Stand-in for the host's interop interface RT_ClientServerInterface.IServerSecurity.
namespace RT_ClientServerInterface
{
    public interface IServerSecurity
    {
    }
}
