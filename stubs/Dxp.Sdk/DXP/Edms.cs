// Stand-in for the host SDK's DXP.Edms: the client's server (EDMS) managers, and whether the signed-in server is a workspace.
namespace DXP
{
    public static class Edms
    {
        public static bool IsConnectedToWorkspace() => EDP.Utils.GetDXPServerManager()?.IsConnectedToWorkspace() ?? false;

        public static bool IsConnectedToServer() => GetDxpServerManager()?.IsConnected() ?? false;

        public static Rt_EDMS.IEDMS_DXPServerManager GetDxpServerManager() => GlobalVars.Client?.GetDXPServerManager();

        public static Rt_EDMS.IEDMS_AFSManager GetAfsManager() => GlobalVars.Client?.GetAFSManager();

        // The stand-in client signs in to no comments service, so there are no comment preferences.
        public static Rt_Comments.Interfaces.ICommentsServicePreferences GetCurrentCommentsServicePreferences() => null;

        public static string GetServerTypeUIName() => IsConnectedToWorkspace() ? "Workspace" : "Server";

        // Documents edited without a local file exist only with a server session; this stand-in opens none.
        public static bool IsDocumentFileLessEditing(string path) => GetDocumentFileLessEditingGUIDs(path, out _, out _);

        public static bool GetDocumentFileLessEditingGUIDs(string path, out string documentGuid, out string revisionId)
        {
            documentGuid = null;
            revisionId = null;
            return false;
        }
    }
}
