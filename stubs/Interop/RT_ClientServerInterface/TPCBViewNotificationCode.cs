// Stand-in for the host's interop constants RT_ClientServerInterface.TPCBViewNotificationCode.
namespace RT_ClientServerInterface
{
    public static class TPCBViewNotificationCode
    {
        public const int evPcbViewNotification_ActiveLayerChanged = 1101;
        public const int evPcbViewNotification_AddOrDeletePrimitive = 1102;
        public const int evPcbViewNotification_AutoTraceTuning = 1103;
        public const int evPcbViewNotification_BeforeRefreshGraphicalView = 1104;
        public const int evPcbViewNotification_ChangeMeasurementSystem = 1105;
        public const int evPcbViewNotification_CopperPourFaceFilling = 1106;
        public const int evPcbViewNotification_DocumentOpenCompleted = 1107;
        public const int evPcbViewNotification_DocumentViewsChanged = 1108;
        public const int evPcbViewNotification_InspectorNeedsUpdate = 1109;
        public const int evPcbViewNotification_InvalidatePlane = 1110;
        public const int evPcbViewNotification_LayerStackChanged = 1111;
        public const int evPcbViewNotification_LeavingLibrary = 1112;
        public const int evPcbViewNotification_ModifySelectionFilter = 1113;
        public const int evPcbViewNotification_OfflineSelectionChanged = 1114;
        public const int evPcbViewNotification_PrimitiveChanged = 1115;
        public const int evPcbViewNotification_ShowPrimitiveProperties_Explicit = 1116;
        public const int evPcbViewNotification_SingleSelection = 1117;
    }
}
