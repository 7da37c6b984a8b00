// Stand-in for the host's interop helper PCB.IPCB_BoardHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_BoardHelper
    {
        public static IPCB_BoardIterator BoardIterator_Create(IPCB_Board board) => board.BoardIterator_Create();
        public static void BoardIterator_Destroy(IPCB_Board board, ref IPCB_BoardIterator iterator) => board.BoardIterator_Destroy(ref iterator);
        public static IPCB_MasterLayerStack GetState_MasterStack(IPCB_Board board) => board.GetState_MasterStack();
    }
}
