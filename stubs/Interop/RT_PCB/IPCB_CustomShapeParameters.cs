// Stand-in for the host's interop interface RT_PCB.IPCB_CustomShapeParameters: the parameters of a custom shape kind.
namespace RT_PCB
{
    public interface IPCB_CustomShapeParameters
    {
    }
}
