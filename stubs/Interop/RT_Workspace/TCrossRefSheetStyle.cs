// Stand-in for the host's interop enum RT_Workspace.TCrossRefSheetStyle.
namespace RT_Workspace
{
    public enum TCrossRefSheetStyle
    {
        sscPort,
        eCrossRefSheetStyle_ShortFullPath,
        CrossRefSheetStyle_Standard
    }
}
