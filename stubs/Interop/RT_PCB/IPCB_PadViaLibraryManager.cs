// Stand-in for the host's interop interface RT_PCB.IPCB_PadViaLibraryManager.
namespace RT_PCB
{
    public interface IPCB_PadViaLibraryManager
    {
        bool GetLinkedToLibrary(IPCB_Primitive primitive);
        string GetLibraryName(IPCB_Primitive primitive);
        string GetLibraryName(IPCB_Board board, IPCB_PadViaTemplate template);
    }
}
