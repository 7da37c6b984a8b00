using ComponentSync.Core.Configuration;

namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// The connected server and whether it supports and allows component synchronization.
    /// </summary>
    public class DestinationServerInfo
    {
        public ServerInfo ServerInfo { get; set; }

        public bool IsComponentSyncFeatureSupported { get; set; }

        public bool IsComponentSyncFeatureAllowed { get; set; }

        public override string ToString() => ServerInfo?.ToString();
    }
}
