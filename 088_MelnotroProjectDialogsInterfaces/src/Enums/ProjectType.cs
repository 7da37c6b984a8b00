namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    /// <summary>
    /// The kinds of design project the dialogs open and create.
    /// </summary>
    public enum ProjectType
    {
        PcbProject,
        MultiBoardProject,
        HarnessProject,
        IntergratedLibraryProject,
        ScriptProject
    }
}
