/*
 * Holds the advanced route mode and two gloss effort levels, one for the route itself and one for
 * its neighbors.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IRoutingOptionsDataObject : IDataObject
{
    TAdvancedRouteMode RouteMode { get; set; }

    TGlossEffort GlossEffort { get; set; }
    TGlossEffort NeighborGlossEffort { get; set; }
}
