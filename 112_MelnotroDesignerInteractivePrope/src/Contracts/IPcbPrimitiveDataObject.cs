/*
 * Exposes, all get-only, the wrapped PCB primitive, its board, its layer and whether it spans
 * multiple layers.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;

using Basic;

using PCBInterfaces;

using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;

public interface IPcbPrimitiveDataObject
{
    IPCB_Primitive WrappedPcbObject { get; }
    IPCB_Board2 CurrentBoard { get; }
    TV7_Layer Layer { get; }
    bool IsMultiLayer { get; }
}
