// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessComponent.
namespace SCHInterfaces
{
    public interface ISchHarnessComponent : ISchComponent
    {
    }
}
