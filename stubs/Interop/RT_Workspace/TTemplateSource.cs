// Stand-in for the host's interop enum RT_Workspace.TTemplateSource.
namespace RT_Workspace
{
    public enum TTemplateSource
    {
        eTemplateSource_Local,
        eTemplateSource_Server,
        ServerProjects,
        InstalledProjects,
        FS_SourceLocal,
        FS_SourceServer,
        FS_SourceBoth
    }
}
