/*
 * Gets the SIM server module, starting that server and asking again if it is not loaded, and gives
 * null when the module is not the expected support interface.
 */
using DXP;
using SCH;

namespace NetlistGenerator.Helpers
{
    public static class Utils
    {
        public static ISimSupportServerModule GetSimSupportServer()
        {
            var serverModule = GlobalVars.Client.GetServerModuleByName("SIM");
            if (serverModule == null)
            {
                GlobalVars.Client.StartServer("SIM");
                serverModule = GlobalVars.Client.GetServerModuleByName("SIM");
            }

            return serverModule as ISimSupportServerModule;
        }
    }
}
