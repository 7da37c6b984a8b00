// Stand-in for the host's interop enum RT_ClientServerInterface.RT_WindowKind.
namespace RT_ClientServerInterface
{
    public enum RT_WindowKind
    {
        eDocumentWindow
    }
}
