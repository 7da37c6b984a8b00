// Stand-in for the host SDK's DXP.IClientAPI_InterfaceHelper: calls on the client API.
namespace DXP
{
    public static class IClientAPI_InterfaceHelper
    {
        public static RT_LoggerInterfaces.ILogManager GetLogManager(RT_ClientServerInterface.IClientAPI_Interface clientApi) => clientApi?.GetLogManager();
    }
}
