/*
 * Holds a settable track width as an int, beside its measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbTrackWidthDataObject : IDataObject, IMeasurementSystemProvider
{
    int Width { get; set; }
}
