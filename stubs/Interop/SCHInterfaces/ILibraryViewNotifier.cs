// Stand-in for the host's interop interface SCHInterfaces.ILibraryViewNotifier.
namespace SCHInterfaces
{
    public interface ILibraryViewNotifier : IViewNotifier
    {
        void Notify_AddComponent(ISchComponent argSchComponent);
        void Notify_RemoveComponent(ISchComponent argSchComponent);
        void Notify_RemoveCurrentPart(ISchComponent argSchComponent);
        void Notify_RemoveCurrentDisplayMode(ISchComponent argSchComponent);
        void Notify_RenameComponent(string argOldLibReference, string argNewLibReference);
        void Notify_StoreZoomingInfo(Rt_Schematic.TMyRect argZoomRect);
        void Notify_ClearZoomingInfo();
        void Notify_ZoomComponent();
    }
}
