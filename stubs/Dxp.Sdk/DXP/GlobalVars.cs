// Stand-in for the host SDK's DXP.GlobalVars: the host objects a plug-in reaches; the host sets the client.
using RT_ClientServerInterface;

namespace DXP
{
    public static class GlobalVars
    {
        public static IClient Client { get; set; }

        public static IClientAPI_Interface ClientApi => Client?.GetClientAPI();
    }
}
