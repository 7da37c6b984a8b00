namespace Melnotro.Sch.Core.ProjectUtils
{
    /// <summary>
    /// Load state of a project, moving through these values in order.
    /// </summary>
    public enum ProjectState
    {
        eCreated,     // ProjectData object created. Nothing is preloaded or loaded.
        eLoading,     // Some schematics are preloaded to LOD1 or loaded to LOD2
        eCompleted,   // All schematics are loaded to LOD2
        eDisposed     // All schematics are replaced with dummy document ready to be disposed
    }
}
