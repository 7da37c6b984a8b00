/*
 * Holds the routing miter size and the minimum arc size, both as settable double values.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IRoutingMiterAndArcSizeDataObject : IDataObject
{
    public double MiterSize { get; set; }
    public double MinimumArcSize { get; set; }
}
