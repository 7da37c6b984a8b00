// Stand-in for the host SDK's EDP.GlobalVars: the host's workspace, reached from the client.
namespace EDP
{
    public static class GlobalVars
    {
        public static RT_Workspace.IWorkspace EDPWorkspace => DXP.GlobalVars.DXPWorkSpace as RT_Workspace.IWorkspace;
    }
}
