/*
 * Holds a settable line width as an int, beside its measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbLineWidthDataObject : IDataObject, IMeasurementSystemProvider
{
    int LineWidth { get; set; }
}
