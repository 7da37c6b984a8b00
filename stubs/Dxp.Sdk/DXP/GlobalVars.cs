// Stand-in for the host SDK's DXP.GlobalVars: the host objects a plug-in reaches; the host sets the client.
using RT_ClientServerInterface;

namespace DXP
{
    public static class GlobalVars
    {
        public static IClient Client { get; set; }

        public static IClientAPI_Interface ClientApi => Client?.GetClientAPI();

        public static RT_AnalyticsMonitorInterface.IAnalyticsMonitor AnalyticsMonitor => ClientApi?.GetAnalyticsMonitor();

        public static IDXPWorkSpace DXPWorkSpace => Client?.GetDXPWorkspace();

        public static RT_ClientAPI.IGUIManager GUIManager => Client?.GetGUIManager();

        public static RT_Workspace.IWorkspacePreferences DXPWorkspacePreferences => DXPWorkSpace?.DM_Preferences();

        public static Rt_EDesignData.IEDesignData EDesignData => Client?.GetEDesignData();

        public static IUIThemeManager UIThemeManager => Client?.GetUIThemeManager();

        public static Rt_Portal.IPortal Portal { get; set; }

        public static Melnotro.Dxp.Interfaces.IImageService ImageService { get; } = new Melnotro.Dxp.Classes.ImageService();

        public static Rt_EDMS.IEDMS_AFSManager GetDXPAFSManager() => Client?.GetAFSManager();

        public static Rt_Schematic.ISch_ServerInterface SchServer => SCH.GlobalVars.SchServer;

        /// <summary>The file extension the host gives a document kind, without the dot.</summary>
        public static string DocumentKindExtension(string documentKind) => Client?.GetDefaultExtensionForDocumentKind(documentKind);

        public static RT_PCB.IPCB_ServerInterface PCBServer => Client?.GetServerModuleByName("PCB") as RT_PCB.IPCB_ServerInterface;
    }
}
