// Stand-in for the host's interop interface RT_ClientServerInterface.ILocalSnippetFolder.
namespace RT_ClientServerInterface
{
    public interface ILocalSnippetFolder
    {
        string GetName();
        string GetPath();
        int GetSnippetCount();
        ILocalSnippet GetSnippet(int index);
        int GetSubFolderCount();
        ILocalSnippetFolder GetSubFolder(int index);
    }
}
