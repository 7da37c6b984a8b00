// Stand-in for the host's interop interface RT_PCB.IPCB_EmbeddedBoard.
namespace RT_PCB
{
    public interface IPCB_EmbeddedBoard : IPCB_Primitive
    {
        bool AreLayerStacksCompatible();
        IPCB_Board GetState_ChildBoard();
    }
}
