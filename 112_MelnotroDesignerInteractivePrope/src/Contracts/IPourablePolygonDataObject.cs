/*
 * Holds polygon pour clean-up settings: removal of islands below a double area threshold, removal
 * of narrow necks below an int width threshold, dead copper removal, arc approximation and optimal
 * void rotation.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPourablePolygonDataObject : IDataObject, IMeasurementSystemProvider
{
    bool RemoveIslandsByArea { get; set; }
    double IslandAreaThreshold { get; set; }

    int ArcApproximation { get; set; }

    bool RemoveNarrowNecks { get; set; }
    int NeckWidthThreshold { get; set; }

    bool RemoveDead { get; set; }

    bool OptimalVoidRotation { get; set; }
}
