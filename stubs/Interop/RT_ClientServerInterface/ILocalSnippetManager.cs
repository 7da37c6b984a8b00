// Stand-in for the host's interop interface RT_ClientServerInterface.ILocalSnippetManager.
namespace RT_ClientServerInterface
{
    public interface ILocalSnippetManager
    {
        void RefreshFoldersStructure();
        int GetFolderCount();
        ILocalSnippetFolder GetFolder(int index);
        string GetDefaultPath();
        string ChooseFolder(string rootFolder);
        bool ConfigFolders();
        bool CreateSnippet(string name, string description, string folderPath);
        bool DeleteSnippet(string dataFullFileName);
        bool EditSnippet(string dataFullFileName, string name, string description, string newTargetPath);
        bool CanPlaceSnippet(string dataFullFileName);
        void PlaceSnippet(string dataFullFileName, bool placeAsBlock);
    }
}
