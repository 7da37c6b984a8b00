// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessWiringDiagram.
namespace SCHInterfaces
{
    public interface ISchHarnessWiringDiagram : ISchHarnessDocument
    {
    }
}
