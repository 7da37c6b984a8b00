namespace ComponentSync.Server.ViewModels
{
    /// <summary>
    /// What the host tells about the workspace it is connected to.
    /// </summary>
    public interface IX2Interactor
    {
        /// <summary>
        /// Null when the host is connected to no workspace.
        /// </summary>
        DestinationServerInfo GetServerInfo();
    }
}
