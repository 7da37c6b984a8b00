// Stand-in for the host's interop interface PCBInterfaces.IPCB_Board4: the board with its graphic code generator.
namespace PCBInterfaces
{
    public interface IPCB_Board4 : IPCB_Board2
    {
        IPCB_GraphicCodeGenerator GetState_GraphicCodeGenerator();
    }
}
