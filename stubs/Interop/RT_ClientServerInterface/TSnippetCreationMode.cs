// Stand-in for the host's interop enum RT_ClientServerInterface.TSnippetCreationMode.
namespace RT_ClientServerInterface
{
    public enum TSnippetCreationMode
    {
        scmSelectedObjects
    }
}
