namespace CSharpPlugin
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class PluginFactory : IPluginFactory
    {
        /// <summary>
        /// Called by the host when it loads the add-in.
        /// </summary>
        public object InvokePluginFactory(DXP.IClient client)
        {
            return new JTAGMaps.JTAGMapsServerModule(client);
        }
    }
}
