// Stand-in for the host's interop interface SCHInterfaces.IHarnessDocumentCommands: the commands of a harness document.
namespace SCHInterfaces
{
    public interface IHarnessDocumentCommands
    {
    }
}
