/*
 * Holds a settable int X and Y position, next to a get-only measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbPrimitiveWithLocation : IDataObject
{
    int X { get; set; }
    int Y { get; set; }
    MeasurementSystem MeasurementSystem { get; }
}
