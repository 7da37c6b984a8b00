// Stand-in for the host's interop enum GraphicalInterface.TPCBViewMode.
namespace GraphicalInterface
{
    public enum TPCBViewMode
    {
        ePCBViewMode_BoardPlanning,
        ePCB_Mode_3D,
        ePCBVM_BoardPlanning
    }
}
