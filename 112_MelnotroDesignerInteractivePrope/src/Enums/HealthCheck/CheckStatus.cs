namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;
/// <summary>
/// Result of running a health check.
/// </summary>
public enum CheckStatus
{
    Done,
    Error,
    Failed = Error // The new workflow's name
}
