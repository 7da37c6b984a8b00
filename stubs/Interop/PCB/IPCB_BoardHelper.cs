// Stand-in for the host's interop helper PCB.IPCB_BoardHelper: calls on the interface it names.
using RT_PCB;

namespace PCB
{
    public static class IPCB_BoardHelper
    {
        public static IPCB_BoardIterator BoardIterator_Create(IPCB_Board board) => board.BoardIterator_Create();
        public static void BoardIterator_Destroy(IPCB_Board board, ref IPCB_BoardIterator iterator) => board.BoardIterator_Destroy(ref iterator);
        public static IPCB_MasterLayerStack GetState_MasterStack(IPCB_Board board) => board.GetState_MasterStack();
        public static IPCB_LayerStack GetState_LayerStack(IPCB_Board board) => board.GetState_LayerStack();
        public static IPCB_BoardOutline GetState_BoardOutline(IPCB_Board board) => board.GetState_BoardOutline();

        /// <summary>The board's area the main view shows; a board without a view shows none.</summary>
        public static CoordRect GraphicalView_ViewportRect(IPCB_Board board) =>
            board is PCBInterfaces.IPCB_Board2 view ? CoordRect.From(view.GetState_ViewportRect()) : new CoordRect();

        /// <summary>The layer's colour as 0x00BBGGRR.</summary>
        public static uint GetState_LayerColor(IPCB_Board board, TV6_Layer layer) =>
            board is PCBInterfaces.IPCB_Board2 view ? view.GetState_LayerColor(layer) : 0;

        public static GraphicalInterface.IGraphicalView GetState_MainGraphicalView(IPCB_Board board) =>
            (board as PCBInterfaces.IPCB_Board2)?.GetState_MainGraphicalView();
    }
}
