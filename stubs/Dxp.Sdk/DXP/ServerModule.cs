// Stand-in for the host SDK's DXP.ServerModule: the base of a plug-in's server module.
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace DXP
{
    public abstract class ServerModule : IServerModule
    {
        private readonly List<IServerDocument> documents = new List<IServerDocument>();
        private readonly List<IServerView> views = new List<IServerView>();
        private readonly IProcessControl processControl = Interop.HostObject.Create<IProcessControl>();

        protected ServerModule(string moduleName)
        {
            ModuleName = moduleName;
            InitializeCommands();
            RegisterOptionsPages();
        }

        protected ServerModule(IClient client, string moduleName) : this(moduleName)
        {
        }

        public string ModuleName { get; }

        public string GetModuleName() => ModuleName;

        public ICommandLauncher GetCommandLauncher() => CommandLauncher;

        public CommandLauncher CommandLauncher { get; } = new CommandLauncher();

        protected abstract IServerDocument NewDocumentInstance(string argKind, string argFileName);

        protected virtual void InitializeCommands()
        {
        }

        /// <summary>The options pages the module registers, by name; the host creates a page when its preferences show it.</summary>
        public Dictionary<string, System.Func<EDP.OptionsForm>> OptionsPageCreators { get; } = new Dictionary<string, System.Func<EDP.OptionsForm>>();

        protected virtual void RegisterOptionsPages()
        {
        }

        protected void RegisterOptionsPageCreator(string argPageName, System.Func<EDP.OptionsForm> argCreator) => OptionsPageCreators[argPageName] = argCreator;

        public IEnumerable<IServerView> Views => views;

        public virtual IServerView CreateServerView(string argName) => null;

        public void AddServerView(IServerView view) => views.Add(view);

        public void RemoveServerView(IServerView view) => views.Remove(view);

        public IProcessControl GetProcessControl() => processControl;

        public int GetDocumentCount() => documents.Count;

        public int DocumentCount => documents.Count;

        public IServerDocument GetDocuments(int index) => index >= 0 && index < documents.Count ? documents[index] : null;

        /// <summary>The host makes a document of this module's kind and keeps it open.</summary>
        public IServerDocument CreateDocument(string argKind, string argFileName)
        {
            IServerDocument document = NewDocumentInstance(argKind, argFileName);
            if (document != null && !documents.Contains(document))
                documents.Add(document);
            return document;
        }

        /// <summary>Makes a document as the host does; the stand-in shows no window, so hide changes nothing.</summary>
        public IServerDocument CreateDocumentShowOrHide(string argKind, string argFileName, bool hide) => CreateDocument(argKind, argFileName);

        /// <summary>The host closes a document of this module.</summary>
        public virtual void DestroyDocumentImpl(IServerDocument argDocument) => documents.Remove(argDocument);

        /// <summary>The host sends a notification to every loaded module; a typed one goes on to the module's handler.</summary>
        public virtual void ReceiveNotification(INotification argNotification)
        {
            if (argNotification is ITypedNotification typedNotification)
                ReceiveNotificationImpl(typedNotification);
        }

        protected virtual void ReceiveNotificationImpl(ITypedNotification argNotification)
        {
        }
    }
}
