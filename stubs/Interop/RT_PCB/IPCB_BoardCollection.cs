// Stand-in for the host's interop interface RT_PCB.IPCB_BoardCollection.
namespace RT_PCB
{
    public interface IPCB_BoardCollection
    {
        int GetCount();
        IPCB_Board GetBoard(int argIndex);
        void AddBoard(IPCB_Board argBoard);
        void RemoveBoard(IPCB_Board argBoard);
        void Clear();
    }
}
