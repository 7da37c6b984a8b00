// Stand-in for the host's interop interface SCHInterfaces.ISchHarnessLayoutDrawing.
namespace SCHInterfaces
{
    public interface ISchHarnessLayoutDrawing : ISchHarnessDocument
    {
    }
}
