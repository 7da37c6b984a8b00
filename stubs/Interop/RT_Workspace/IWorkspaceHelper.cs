// Stand-in for the host's interop interface RT_Workspace.IWorkspaceHelper.
namespace RT_Workspace
{
    public interface IWorkspaceHelper
    {
        string CoerceProjectWorkingCopyDir(string projectGuid, string projectHrid, string projectType, string workingCopyDir);
        string LoadManagedProjectLocalPath(string projectGuid);
    }
}
