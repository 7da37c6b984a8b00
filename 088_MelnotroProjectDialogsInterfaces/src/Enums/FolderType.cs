namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    /// <summary>
    /// The kinds of server folder.
    /// </summary>
    public enum FolderType
    {
        Project,
        Library,
        Shared,
        Storage
    }
}
