// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessPin.
namespace SCHInterfaces
{
    public interface ISchHarnessPin : ISchPin
    {
    }
}
