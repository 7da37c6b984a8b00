using RT_ClientServerInterface;

namespace CSharpPlugin
{
    /// <summary>
    /// The host calls this when it loads the plug-in.
    /// </summary>
    public class PluginFactory
    {
        public object InvokePluginFactory(IClient client)
        {
            return new SchLibGenerationTool.PluginServerModule(client, "SchLibGenerationTool");
        }
    }
}
