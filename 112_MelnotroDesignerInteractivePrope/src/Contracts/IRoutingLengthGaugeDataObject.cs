/*
 * Holds one settable switch, ShowLengthGauge, among the routing options.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IRoutingLengthGaugeDataObject : IDataObject
{
    public bool ShowLengthGauge { get; set; }
}
