namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    /// <summary>
    /// A project property that the server validates.
    /// </summary>
    public enum ProjectPropertyName
    {
    }
}
