// Stand-in for the host SDK's DXP.ServerDocument: a document of a server module and its views.
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace DXP
{
    public class ServerDocument : IServerDocument
    {
        private readonly List<ServerDocumentView> views = new List<ServerDocumentView>();
        private readonly string kind;
        private string fileName;

        public ServerDocument(ServerModule argServerModule, string argKind, string argFileName)
        {
            ServerModule = argServerModule;
            kind = argKind;
            fileName = argFileName;
        }

        public ServerDocument(IServerModule argServerModule, string argKind, string argFileName)
            : this(argServerModule as ServerModule, argKind, argFileName)
        {
        }

        public ServerModule ServerModule { get; }

        public string GetKind() => kind;

        public string GetFileName() => fileName;

        public IServerModule GetServerModule() => ServerModule;

        /// <summary>A document of a plug-in takes no snippet unless the plug-in's document says so.</summary>
        public virtual bool CanPlaceSnippet(string dataFullFileName) => false;

        public virtual bool CreateSnippetFile(IServerDocumentView view, string dataFullFileName, TSnippetCreationMode mode, bool showDialog) => false;

        public virtual string SetFileName(string argFileName) => fileName = argFileName;

        public string DisplayName { get; private set; }

        public void SetDisplayName(string argDisplayName) => DisplayName = argDisplayName;

        private bool modified;

        public bool GetModified() => modified;

        /// <summary>The host is closing the document; it closes none here.</summary>
        public bool GetBeingClosed() => false;

        /// <summary>The host shows every document it opens.</summary>
        public bool GetIsShown() => true;

        private System.DateTime modifiedDate;

        public virtual void SetModified(bool value)
        {
            modified = value;
            if (value)
            {
                modifiedDate = System.DateTime.Now;
            }
        }

        public System.DateTime GetDocumentModifiedDate() => modifiedDate;

        public virtual bool GetSupportsOwnSave() => false;

        /// <summary>The host saves a document through this; a document that saves itself overrides it.</summary>
        public virtual bool DoFileSave(string argKind) => FileSave(argKind);

        /// <summary>The document reads its file when the host opens it.</summary>
        protected virtual bool FileLoad() => false;

        protected virtual bool FileSave(string argKind) => false;

        /// <summary>The host reloads a document from its file through these.</summary>
        public virtual bool SupportsReload() => true;

        public bool DoFileLoad() => FileLoad();

        /// <summary>The host brings the document's view to the front; the stand-in host shows no window.</summary>
        public void Focus()
        {
        }

        public void AddView(ServerDocumentView argView) => views.Add(argView);

        public int GetCount() => views.Count;

        public ServerDocumentView GetView(int index) => views[index];

        IServerDocumentView IServerDocument.GetView(int index) => GetView(index);

        /// <summary>The host hands a document's notification to its views and panels; the stand-in sends it through the client.</summary>
        public void NotifyViews(INotification notification) => DXP.GlobalVars.Client?.BroadcastNotification(notification);

        /// <summary>The document's view of that name, or null.</summary>
        public IServerDocumentView GetViewByName(string viewName) => views.Find(view => view.ViewName == viewName);
    }
}
