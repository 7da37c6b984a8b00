// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessWire.
namespace SCHInterfaces
{
    public interface ISchHarnessWire : IWire
    {
        ISchParameter GetState_Designator();
    }
}
