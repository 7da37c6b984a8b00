// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessCable: a cable over harness wires.
namespace SCHInterfaces
{
    public interface ISchHarnessCable
    {
        int GetState_CombinedConnectedWiresUniqueIdsCount();
        string GetState_CombinedConnectedWireUniqueId(int index);
    }
}
