namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Selects which unit family is used for displayed measurements.
    /// </summary>
    public enum MeasurementSystem
    {
        Metric,
        Imperial
    }
}
