/*
 * Offers polar coordinates as a double angle, an int radius and a double rotation. It also has a
 * get-only availability flag, the grid name and a settable Locked flag.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbPrimitiveWithLocationPolar : IDataObject, IMeasurementSystemProvider
{
    double PolarCoordAngle { get; set; }

    int PolarCoordRadius { get; set; }

    double PolarCoordRotation { get; set; }

    bool PolarCoordAvailable { get; }

    string GridName { get; }

    public bool Locked { get; set; }
}
