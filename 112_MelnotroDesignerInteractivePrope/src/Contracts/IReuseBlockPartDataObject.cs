using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

/// <summary>
/// A data object whose primitive may be a part of a reuse block on the board.
/// </summary>
public interface IReuseBlockPartDataObject
{
    IPCB_ReuseBlock ParentReuseBlock { get; }
}
