// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessDocument.
namespace SCHInterfaces
{
    public interface ISchHarnessDocument : ISchDocument
    {
    }
}
