// Stand-in for the host's interop interface RT_Workspace.IWorkspaceUtils.
namespace RT_Workspace
{
    public interface IWorkspaceUtils
    {
        string ErrorLevelToString(TErrorLevel errorLevel);
        TErrorKind GetErrorKindFromString(string errorKindName);
        string GetConnectionNameByShortString(string shortName);
        TConnectionCode GetConnectionCodeByShortString(string shortName);
    }
}
