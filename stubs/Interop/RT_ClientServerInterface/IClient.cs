// Stand-in for the host's interop interface RT_ClientServerInterface.IClient.
namespace RT_ClientServerInterface
{
    public interface IClient
    {
        string GetProductVersion();
        int GetCount();
        IPluginsRegistry GetPluginsRegistry();
        bool IsQuitting();
        IMacroManager GetMacroManager();
        IServerModule GetServerModule(int index);
        string GetDocumentKindFromDocumentFileName(string fileName, bool useDefault);
        IServerWindowKind GetWindowKindByName(string name);
        IClientAPI_Interface GetClientAPI();
        IServerDocument GetDocumentByPath(string path);
        string GetDocumentCaptionFromDocumentPath(string path);
        RT_ProductFeatureInterfaces.IProductFeatures GetProductFeatures();
        IDocumentPreviewManager GetDocumentPreviewManager();
        string GetDocumentKindFromDocumentPathEx(string documentPath, ref string subKind);
        bool StartServer(string serverName);
        IDXPWorkSpace GetDXPWorkspace();
        Rt_EDMS.IEDMS_DXPServerManager GetDXPServerManager();
        Rt_EDMS.IEDMS_VaultManager GetVaultManager();
        Rt_EDMS.IEDMS_VaultFileCache GetVaultFileCache();
        ILocalSnippetManager GetLocalSnippetManager();
        IServerDocumentView GetCurrentView();
        Rt_EDesignData.IEDesignData GetEDesignData();
        void RegisterNotificationHandler(INotificationHandler handler);
        void AddServerView(IServerView view);
        void RemoveServerView(IServerView view);
        string GetDocumentKindFromDocumentPath(string documentPath);
        IServerDocument OpenDocumentShowOrHide(string kind, string fileName, bool hide);
        void CloseDocument(IServerDocument document);
        IServerModule GetServerModuleByName(string name);
        IProductInfo ProductInfo();
        bool InTestMode();
        string GetProductName();
        void ShowDocument(IServerDocument document);
        IDXPMelnotroPortal GetDXPMelnotroPortal();
        Rt_EDMS.IEDMS_AFSManager GetAFSManager();
        INavigationSystem GetNavigationSystem();
        IServerDocument OpenNewDocument(string kind, string name, string path, bool readOnly);
        IOptionsManager GetOptionsManager();
        ISecurityServerManager GetSecurityServerManager();
        IInternalOptions GetInternalOptions();
        void BroadcastNotification(INotification notification);
        System.IntPtr GetMainWindowHandle();
        void HandleException(string message);
        void SendMessage(string argProcess, ref string argParameters, IServerDocumentView argContext);
        System.IntPtr GetRealMainWindowHandle();
        RT_ClientAPI.IGUIManager GetGUIManager();
        DXP.IUIThemeManager GetUIThemeManager();
        IServerDocument OpenDocument(string documentKind, string path);
        void UnregisterNotificationHandler(INotificationHandler handler);
        IServerRecord GetServerRecordByName(string name);
        string GetDefaultExtensionForDocumentKind(string documentKind);
        void RegisterDotNetObjectInterface(string name, object dotNetObject);
    }
}
