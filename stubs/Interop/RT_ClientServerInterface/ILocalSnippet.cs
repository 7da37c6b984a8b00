// Stand-in for the host's interop interface RT_ClientServerInterface.ILocalSnippet.
namespace RT_ClientServerInterface
{
    public interface ILocalSnippet
    {
        string GetName();
        string GetDescription();
        TSnippetKind GetKind();
        string GetDataFullFileName();
        string GetPreviewFullFileName();
    }
}
