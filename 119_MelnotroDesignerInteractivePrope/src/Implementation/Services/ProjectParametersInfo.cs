namespace Melnotro.Designer.InteractiveProperties.Server.Implementation.Services;

/// <summary>
/// The case-insensitive comparers apply only to the initial dictionaries. A dictionary assigned
/// through a setter keeps its own comparer.
/// </summary>
internal class ProjectParametersInfo
{
    /// <summary>
    /// Project parameters for specific project. Key is a parameter name.
    /// </summary>
    public Dictionary<string, string> ProjectParameters { get; set; } =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Managed parameters for specific project. Key is a parameter name.
    /// </summary>
    public Dictionary<string, string> ManagedParameters { get; set; } =
        new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Variant parameters for specific project. Key is a variant id.
    /// </summary>
    public Dictionary<string, Dictionary<string, string>> VariantParameters { get; set; } =
        new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
}
