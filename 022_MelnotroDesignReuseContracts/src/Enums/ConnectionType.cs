namespace Melnotro.DesignReuse.Contracts.Enums
{
    /// <summary>
    /// Unknown is the first member, so it is the default value.
    /// </summary>
    public enum ConnectionType
    {
        Unknown,
        Local,
        Cloud,
        OnPrem,
        // The same kinds under the names the data provider and the panel use: the local folders
        // are File, and a server is Online and WorkspaceServer while connected to a workspace,
        // otherwise Offline and TeamServer.
        File = Local,
        Online = Cloud,
        WorkspaceServer = Cloud,
        Offline = OnPrem,
        TeamServer = OnPrem
    }
}
