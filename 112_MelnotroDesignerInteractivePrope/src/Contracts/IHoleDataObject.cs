/*
 * Holds a hole size and its positive and negative tolerances as settable ints, alongside the
 * measurement system that this contract also provides.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using IMeasurementSystemProvider = Melnotro.Designer.InteractiveProperties.Contracts.IMeasurementSystemProvider;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IHoleDataObject : IDataObject, IMeasurementSystemProvider
{
    int HoleSize { get; set; }
    int HolePositiveTolerance { get; set; }
    int HoleNegativeTolerance { get; set; }
}
