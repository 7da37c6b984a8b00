/*
 * Identifies a health check issue by its THealthCheckId and exposes its description, both
 * get-only.
 */
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;

public interface IHealthCheckIssueDataObject
{
    THealthCheckId Id { get; }

    /// <summary>
    /// Gets the description.
    /// </summary>
    string Description { get; }
}
