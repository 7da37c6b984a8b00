/*
 * Offers settable Cartesian X and Y, a get-only flag for whether Cartesian coordinates are
 * available, and the grid name.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbPrimitiveWithLocationCartesian : IDataObject, IMeasurementSystemProvider
{
    int CartesianX { get; set; }

    int CartesianY { get; set; }

    bool CartesianCoordAvailable { get; }

    string GridName { get; }
}
