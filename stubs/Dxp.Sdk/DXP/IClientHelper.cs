// Stand-in for the host SDK's DXP.IClientHelper: calls on the client.
namespace DXP
{
    public static class IClientHelper
    {
        public static RT_ClientServerInterface.IOptionsManager GetOptionsManager(RT_ClientServerInterface.IClient client) => client?.GetOptionsManager();

        public static RT_ClientServerInterface.IClientAPI_Interface GetClientAPI(RT_ClientServerInterface.IClient client) => client?.GetClientAPI();

        public static RT_ClientServerInterface.IServerDocumentView GetCurrentView(RT_ClientServerInterface.IClient client) => client?.GetCurrentView();

        public static RT_ClientServerInterface.IDXPWorkSpace GetDXPWorkspace(RT_ClientServerInterface.IClient client) => client?.GetDXPWorkspace();

        public static RT_ClientServerInterface.IDXPMelnotroPortal GetDXPMelnotroPortal(RT_ClientServerInterface.IClient client) => client?.GetDXPMelnotroPortal();

        public static RT_ClientServerInterface.IServerDocument OpenDocumentShowOrHide(RT_ClientServerInterface.IClient client, string kind, string fileName, bool hide) => client?.OpenDocumentShowOrHide(kind, fileName, hide);

        public static RT_ClientServerInterface.IProductInfo ProductInfo(RT_ClientServerInterface.IClient client) => client?.ProductInfo();

        public static RT_ClientServerInterface.IServerModule GetServerModuleByName(RT_ClientServerInterface.IClient client, string name) => client?.GetServerModuleByName(name);
    }
}
