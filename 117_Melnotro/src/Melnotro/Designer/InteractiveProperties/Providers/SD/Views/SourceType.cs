namespace Melnotro.Designer.InteractiveProperties.Providers.SD.Views
{
    /// <summary>
    /// Where a module's design comes from: a file, or a project with its revision.
    /// </summary>
    public enum SourceType
    {
        FromFile,
        FromProject
    }
}
