// Stand-in for the host's interop interface RT_ClientServerInterface.IServerDocument.
namespace RT_ClientServerInterface
{
    public interface IServerDocument
    {
        string GetKind();
        string GetFileName();
        IServerModule GetServerModule();
        bool CanPlaceSnippet(string dataFullFileName);
        bool CreateSnippetFile(IServerDocumentView view, string dataFullFileName, TSnippetCreationMode mode, bool showDialog);
        System.DateTime GetDocumentModifiedDate();
        bool GetModified();
        void SetModified(bool value);
        int GetCount();
        IServerDocumentView GetView(int index);
        IServerDocumentView GetViewByName(string viewName);
        void Focus();
        string SetFileName(string fileName);
        bool DoFileSave(string formatName);
        bool SupportsReload();
        bool DoFileLoad();
        bool GetBeingClosed();
        bool GetIsShown();
        void NotifyViews(INotification notification);
    }
}
