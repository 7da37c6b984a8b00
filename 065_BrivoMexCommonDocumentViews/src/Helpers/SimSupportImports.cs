using DXP;
using Rt_AdvSim;

namespace BrivoMex.Common.DocumentViews.Helpers
{
    /// <summary>
    /// The simulation support server (SIM) and the managers it holds; null while the server is not
    /// running and can't be started.
    /// </summary>
    public static class SimSupportImports
    {
        public static ISimSupportServerModule SimSupportServer
        {
            get
            {
                var serverModule = GlobalVars.Client?.GetServerModuleByName("SIM");
                if (serverModule == null)
                {
                    GlobalVars.Client?.StartServer("SIM");
                    serverModule = GlobalVars.Client?.GetServerModuleByName("SIM");
                }
                return serverModule as ISimSupportServerModule;
            }
        }

        public static ISimProfileManager SimProfileManager => SimSupportServer?.GetSimProfileManager();

        public static ISimModelCacheManager SimModelCacheManager => SimSupportServer?.GetSimModelCacheManager();
    }
}
