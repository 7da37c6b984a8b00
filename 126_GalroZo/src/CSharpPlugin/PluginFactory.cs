namespace CSharpPlugin
{
    /// <summary>
    /// The host calls this when it loads the plug-in; the module's commands run as "GalroZo:Name".
    /// </summary>
    public class PluginFactory : IPluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            return new PluginServerModule(client, "GalroZo");
        }
    }
}
