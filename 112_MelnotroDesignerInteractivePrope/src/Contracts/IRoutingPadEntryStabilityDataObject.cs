/*
 * Holds the routing pad entry stability as a settable int value.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IRoutingPadEntryStabilityDataObject : IDataObject
{
    public int PadEntryStability { get; set; }
}
