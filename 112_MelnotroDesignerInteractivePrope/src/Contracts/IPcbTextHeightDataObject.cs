/*
 * Holds a settable text height as an int, beside its measurement system.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbTextHeightDataObject : IDataObject, IMeasurementSystemProvider
{
    int TextHeight { get; set; }
}
