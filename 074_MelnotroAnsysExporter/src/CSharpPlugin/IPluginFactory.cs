namespace CSharpPlugin
{
    /// <summary>
    /// The factory through which the host creates the plug-in's module.
    /// </summary>
    public interface IPluginFactory
    {
        object InvokePluginFactory(DXP.IClient client);
    }
}
