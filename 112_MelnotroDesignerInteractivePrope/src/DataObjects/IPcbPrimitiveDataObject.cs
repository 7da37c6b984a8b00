/*
 * Exposes a wrapped PCB primitive and the current board as read-only properties for implementers
 * to supply.
 */
using RT_PCB;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects
{
    public interface IPcbPrimitiveDataObject
    {
        IPCB_Primitive WrappedPcbObject { get; }
        IPCB_Board2 CurrentBoard { get; }
    }
}
