// Stand-in for the host's interop enum SCHInterfaces.TPlacementMode.
namespace SCHInterfaces
{
    public enum TPlacementMode
    {
        cPMMove,
        cPMOneTime,
        HarnessInterconnection,
        ePM_MouseClick,
        ePlacementMode_ReadyToPlace
    }
}
