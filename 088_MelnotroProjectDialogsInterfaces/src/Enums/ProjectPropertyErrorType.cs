namespace Melnotro.ProjectDialogs.Interfaces.Enums
{
    /// <summary>
    /// Why the server refused a project property.
    /// </summary>
    public enum ProjectPropertyErrorType
    {
    }
}
