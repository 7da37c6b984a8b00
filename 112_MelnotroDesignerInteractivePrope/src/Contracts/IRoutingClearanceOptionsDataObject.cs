/*
 * Holds two routing display switches, one for showing clearance bounds and one for reducing their
 * display area.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IRoutingClearanceOptionsDataObject : IDataObject
{
    public bool DisplayClearanceBounds { get; set; }
    public bool ReduceClearanceDisplayArea { get; set; }
}
