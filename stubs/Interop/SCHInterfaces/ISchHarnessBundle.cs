// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessBundle.
namespace SCHInterfaces
{
    public interface ISchHarnessBundle : IWire
    {
        long GetState_Length();
        ISchParameter GetState_Designator();
    }
}
