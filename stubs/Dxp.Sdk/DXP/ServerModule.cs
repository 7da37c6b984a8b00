// Stand-in for the host SDK's DXP.ServerModule: the base of a plug-in's server module.
using System.Collections.Generic;
using RT_ClientServerInterface;

namespace DXP
{
    public abstract class ServerModule : IServerModule
    {
        private readonly List<IServerDocument> documents = new List<IServerDocument>();

        protected ServerModule(string moduleName)
        {
            ModuleName = moduleName;
            InitializeCommands();
        }

        public string ModuleName { get; }

        public CommandLauncher CommandLauncher { get; } = new CommandLauncher();

        protected abstract IServerDocument NewDocumentInstance(string argKind, string argFileName);

        protected virtual void InitializeCommands()
        {
        }

        public int GetDocumentCount() => documents.Count;

        public IServerDocument GetDocuments(int index) => documents[index];
    }
}
