namespace Melnotro.Edp.UI.Controls.ComponentHealth
{
    /// <summary>
    /// How serious a component issue is, from least to most.
    /// </summary>
    public enum ComponentIssueLevel
    {
        Unknown,
        Status,
        Info,
        Warning,
        Error
    }
}
