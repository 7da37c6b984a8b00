/*
 * Wraps a placement grid with exactly the behaviour of PcbPlacementGridWrapper, adding no members;
 * both constructors pass their arguments straight to that base class.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel
{
    public class PcbPolarGridWrapper : PcbPlacementGridWrapper
    {
        public PcbPolarGridWrapper(RT_PCB.IPCB_PlacementGrid containedObject, IMeasurementSystemProvider pcbDataObject)
            : base(containedObject, pcbDataObject)
        {
        }

        public PcbPolarGridWrapper(string emptyValue, IMeasurementSystemProvider pcbDataObject)
            : base(emptyValue, pcbDataObject)
        {
        }
    }
}
