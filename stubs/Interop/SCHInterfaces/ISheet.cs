// Stand-in for the host's interop interface SCHInterfaces.ISheet.
namespace SCHInterfaces
{
    public interface ISheet : ISchDocument, IGraphicalObject
    {
        IConnectionsArray GetState_WireConnections();
        IConnectionsArray GetState_BusConnections();
        string GetState_ReleaseVaultGUID();
        string GetState_ReleaseItemGUID();
        string GetState_ItemRevisionGUID();
        bool GetState_IsDeviceSheet();
    }
}
