/*
 * A Cartesian placement grid wrapper that adds nothing of its own. Both constructors pass either a
 * grid or an empty-value label, together with the measurement system provider, straight to
 * PcbPlacementGridWrapper.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;

public class PcbCartesianGridWrapper : PcbPlacementGridWrapper
{
    public PcbCartesianGridWrapper(IPCB_PlacementGrid containedObject, IMeasurementSystemProvider pcbDataObject)
        : base(containedObject, pcbDataObject)
    {
    }

    public PcbCartesianGridWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
        : base(emptyValue, pcbDataObject)
    {
    }
}
