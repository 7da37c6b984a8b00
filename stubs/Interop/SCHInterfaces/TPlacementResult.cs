// Stand-in for the host's interop enum SCHInterfaces.TPlacementResult.
namespace SCHInterfaces
{
    public enum TPlacementResult
    {
        eResult_Ok,
        eResult_Cancel
    }
}
