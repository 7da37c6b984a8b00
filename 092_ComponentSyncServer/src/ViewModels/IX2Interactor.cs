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

        /// <summary>
        /// The name of the component type the user chose on the server, or null.
        /// </summary>
        string ChooseComponentTypeFromServer();

        /// <summary>
        /// The template the user chose on the server, or null; isSourceChanged tells that the server's list of
        /// templates changed meanwhile.
        /// </summary>
        ComponentTemplateInfo ChooseComponentTemplateFromServer(out bool isSourceChanged);

        /// <summary>
        /// The server folder the user chose, or null.
        /// </summary>
        string ChooseFolderPathFromServer();
    }
}
