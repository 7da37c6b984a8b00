using ComponentSync.Server.ViewModels;
using LibraryMigrator.Engine.Interfaces;

namespace ComponentSync.Server
{
    /// <summary>
    /// The services the synchronization's editors reach: the server's data and the host.
    /// </summary>
    public class ServiceLocator
    {
        public ServiceLocator(IServerDataProvider serverDataProvider, IX2Interactor x2Interactor)
        {
            ServerDataProvider = serverDataProvider;
            X2Interactor = x2Interactor;
        }

        public IServerDataProvider ServerDataProvider { get; }

        public IX2Interactor X2Interactor { get; }
    }
}
