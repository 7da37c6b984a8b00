// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessShield: a shield over harness wires.
namespace SCHInterfaces
{
    public interface ISchHarnessShield
    {
        int GetState_CombinedConnectedWiresUniqueIdsCount();
        string GetState_CombinedConnectedWireUniqueId(int index);
    }
}
