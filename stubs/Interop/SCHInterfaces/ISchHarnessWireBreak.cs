// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessWireBreak.
namespace SCHInterfaces
{
    public interface ISchHarnessWireBreak
    {
    }
}
