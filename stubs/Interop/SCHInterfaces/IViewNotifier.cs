// Stand-in for the host's interop interface SCHInterfaces.IViewNotifier.
namespace SCHInterfaces
{
    public interface IViewNotifier
    {
        void Notify_BeginUpdate();
        void Notify_EndUpdate();
        void Notify_ZoomRedraw();
        void Notify_FullUpdate();
        void Notify_FilterChanging();
        void Notify_Export_ToScreen_Show(IGraphicalObject argGrafObject, Rt_Schematic.TDrawQuality argDrawQuality, bool argllowHandles, bool argllowGuideLines);
        void Notify_AddGrafObject(IGraphicalObject argGrafObject);
        void Notify_DeleteGrafObject(IGraphicalObject argGrafObject);
        void Notify_ZoomOnBoundingRectangle(IGraphicalObject argGrafObject);
        void Notify_RedrawGrafObject(IGraphicalObject argGrafObject);
        void Notify_Update_ForGrafObject(IGraphicalObject argGrafObject);
        void Notify_SelectionChanged(IGraphicalObject argGrafObject);
        void Notify_SetStateVirtualWorld(Basic.TCoordRect argCoordRect);
        void Notify_ZoomOnRectangle(Basic.TCoordRect argCoordRect);
        void Notify_ZoomOnCursor(Basic.TCoordRect argCoordRect);
        void Notify_InvalidateRectangle(Basic.TCoordRect argCoordRect);
        void Notify_BatchFastCrossSelectBegin();
        void Notify_BatchFastCrossSelectEnd();
        void Notify_SysBatchFastCrossSelectBegin();
        void Notify_SysBatchFastCrossSelectEnd();
        void Notify_PinChange();
        void Notify_YieldToView();
        void LockNotifications();
        void UnLockNotifications();
        void InteractiveProcessBegin(RT_InteractiveProcess.TInteractiveProcessType argInteractiveProcessType, object argWorkingObject);
        void InteractiveProcessEnd(RT_InteractiveProcess.TInteractiveProcessType argInteractiveProcessType, object argWorkingObject);
        void Notify_UnitsChanged();
        void Notify_SchLibraryCurrentPartChanged();
        void PointerProcessBegin();
        void PointerProcessEnd();
        void Notify_ScopeChanged();
        void DraggingBegin();
        void DraggingEnd();
        void Notify_BatchUpdateBegin();
        void Notify_BatchUpdateEnd();
        void Notify_InteractiveProcess(RT_InteractiveProcess.TInteractiveProcessType argInteractiveProcessType, int argNotificationCode);
        void Notify_ShowObjectsProperties(object argData, string argViewProperties);
        void SetOwner(RT_ClientServerInterface.IServerDocument argServerDocument);
    }
}
