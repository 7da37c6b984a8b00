// Stand-in for the host SDK's EDP.GlobalVars: the host's workspace, reached from the client.
namespace EDP
{
    public static class GlobalVars
    {
        public static RT_Workspace.IWorkspace EDPWorkspace => DXP.GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace;

        /// <summary>The workspace manager serves the workspace helper.</summary>
        public static RT_Workspace.IWorkspaceHelper WorkspaceHelper => DXP.GlobalVars.Client?.GetServerModuleByName("WorkspaceManager") as RT_Workspace.IWorkspaceHelper;

        public static RT_ProductFeatureInterfaces.IProductFeatures ProductFeatures => DXP.GlobalVars.Client?.GetProductFeatures();
    }
}
