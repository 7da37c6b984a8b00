// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessTwist: a twist of harness wires.
namespace SCHInterfaces
{
    public interface ISchHarnessTwist
    {
        int GetState_CombinedConnectedWiresUniqueIdsCount();
        string GetState_CombinedConnectedWireUniqueId(int index);
    }
}
