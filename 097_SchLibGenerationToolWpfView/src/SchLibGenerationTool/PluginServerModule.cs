/*
 * Registers the plug-in's single command when the server initialises its commands, pairing the run
 * handler with the state handler of one Commands object. The module creates no documents, so
 * NewDocumentInstance always returns null.
 */
using DXP;
using RT_ClientServerInterface;

namespace SchLibGenerationTool
{
    /// <summary>
    /// The plug-in's server module: the symbol wizard runs as "SchLibGenerationTool:ShowSymbolWizard".
    /// </summary>
    public class PluginServerModule : ServerModule
    {
        public PluginServerModule(IClient client, string moduleName) : base(client, moduleName)
        {
        }

        protected override void InitializeCommands()
        {
            var commands = new Commands();
            CommandLauncher.RegisterCommand("ShowSymbolWizard", commands.Command_ShowSymbolWizard, commands.GetState_ShowSymbolWizard);
        }

        protected override IServerDocument NewDocumentInstance(string kind, string fileName)
        {
            return null;
        }
    }
}
