/*
 * Wraps one drill layer pair with a setter and getter for the IPCB_DrillLayerPair, plus the id of
 * its layer stack.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IDrillPairDataObject : IDataObject, IPcbPrimitiveDataObject
{
    void SetPcbDrillLayerPair(IPCB_DrillLayerPair pcbLayerPair);

    IPCB_DrillLayerPair GetPcbDrillLayerPair();

    string LayerStackId { get; }
}
