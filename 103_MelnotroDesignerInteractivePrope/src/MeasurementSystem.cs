namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Selects which unit family is used for displayed measurements.
    /// </summary>
    public enum MeasurementSystem
    {
        Metric,
        Imperial,
        Millimeters = Metric, // The PCB snap ranges' name for the metric system
        Mils = Imperial, // The schematic converters' name for the imperial (mil) system
        Undefined, // No object to take the units from
        Default = Metric
    }
}
