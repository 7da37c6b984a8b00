// Stand-in for the host's interop enum RT_Workspace.TErrorLevel.
namespace RT_Workspace
{
    public enum TErrorLevel
    {
        eErrorLevel_NoReport,
        eErrorLevel_Warning,
        eErrorLevel_Error,
        eErrorLevel_Fatal,
        NoReport = eErrorLevel_NoReport
    }
}
