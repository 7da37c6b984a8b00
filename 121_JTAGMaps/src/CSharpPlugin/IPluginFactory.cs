namespace CSharpPlugin
{
    /// <summary>
    /// Factory through which the host creates the plugin instance.
    /// </summary>
    public interface IPluginFactory
    {
        /// <summary>
        /// Creates the plugin for the given host client.
        /// </summary>
        /// <param name="client">The host client.</param>
        /// <returns>The created plugin object.</returns>
        object InvokePluginFactory(DXP.IClient client);
    }
}
