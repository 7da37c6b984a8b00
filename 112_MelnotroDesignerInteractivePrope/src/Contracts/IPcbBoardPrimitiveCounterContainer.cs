/*
 * Exposes a board's primitive counter wrapper on a data object through a get-only property.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
public interface IPcbBoardPrimitiveCounterContainer : IDataObject
{
    public PcbBoardPrimitiveCounterWrapper PrimitiveCounter { get; }
}
