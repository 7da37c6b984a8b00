// Stand-in for the host's interop interface SCHInterfaces.IConnectionsArray.
namespace SCHInterfaces
{
    public interface IConnectionsArray
    {
        int GetState_ConnectionsCount();
        IConnection GetConnectionAt(rt_basic.TLocation location);
        IConnection GetState_Connection(int argIndex);
    }
}
