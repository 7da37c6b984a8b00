/*
 * Names the integer codes that identify view notifications, one public constant per kind of event:
 * primitive add, delete and modify, selection, zoom, plotting, layer and board changes, idle, and
 * layer-restriction updates. The class holds only compile-time constants. Each value is therefore
 * built into any assembly that references it, so changing one means rebuilding those callers. The
 * codes are unique but not contiguous.
 */
namespace PCBViewNotificationsInterface
{
    /// <summary>
    /// Has no members other than constants, so nothing needs an instance of it.
    /// </summary>
    public class Consts
    {
        /// <summary>
        /// Codes 0 through 10 run without gaps. The next named code is 12, so 11 has no name here.
        /// </summary>
        public const int cViewNotification_AddPrimitive = 0;
        public const int cViewNotification_DeletePrimitive = 1;
        public const int cViewNotification_ModifyPrimitive = 2;
        public const int cViewNotification_SelectionChanged = 3;
        public const int cViewNotification_FullUpdate = 4;
        public const int cViewNotification_FilterChanging = 5;
        public const int cViewNotification_ApplicationStartupComplete = 6;
        public const int cViewNotification_ApplicationShutdownStarted = 7;
        public const int cViewNotification_Export_ToScreen_Invert = 8;
        public const int cViewNotification_Export_ToScreen_Show = 9;
        public const int cViewNotification_Export_ToScreen_Hide = 10;
        /// <summary>
        /// 13 is skipped between this code and the zoom codes that follow it.
        /// </summary>
        public const int cViewNotification_GraphicallyInvalidatePrimitive = 12;
        public const int cViewNotification_ZoomOnRect = 14;
        public const int cViewNotification_ZoomOnBoundingRect = 15;
        public const int cViewNotification_ZoomOnNewDocument = 16;
        public const int cViewNotification_SetCurrentColor = 17;
        /// <summary>
        /// 18 to 20 have no constant. Numbering resumes at 21 and runs unbroken through 35.
        /// </summary>
        public const int cViewNotification_ScreenDisplay = 21;
        public const int cViewNotification_UpdateWindows = 22;
        public const int cViewNotification_InvalidateWindows = 23;
        public const int cViewNotification_UpdateLayerTabs = 24;
        public const int cViewNotification_SetCurrentMode = 25;
        public const int cViewNotification_PlotSolidLine = 26;
        public const int cViewNotification_PlotSolidOctagon = 27;
        public const int cViewNotification_PlotSolidCircle = 28;
        public const int cViewNotification_PlotHollowRect = 29;
        public const int cViewNotification_PlotHollowLine = 30;
        public const int cViewNotification_PlotHollowArc = 31;
        public const int cViewNotification_PlotHollowRotatedRect = 32;
        public const int cViewNotification_PlotFocusRect = 33;
        public const int cViewNotification_HighlightBrokenNets = 34;
        public const int cViewNotification_ZoomAll = 35;
        /// <summary>
        /// 36 and 37 are unnamed. 38 starts a run that continues without gaps up to 67.
        /// </summary>
        public const int cViewNotification_MakeLayerVisible = 38;
        /// <summary>
        /// Start, stop and update of the transparent state sit on the consecutive codes 39, 40 and
        /// 41.
        /// </summary>
        public const int cViewNotification_StartTransparent = 39;
        public const int cViewNotification_StopTransparent = 40;
        public const int cViewNotification_UpdateTransparent = 41;
        public const int cViewNotification_UpdateViews = 42;
        public const int cViewNotification_ZoomSheet = 43;
        public const int cViewNotification_AdjustFilterContrast = 44;
        /// <summary>
        /// SelectionBegin and SelectionEnd are adjacent (45, 46), and SelectionBatchClear follows
        /// at 47.
        /// </summary>
        public const int cViewNotification_SelectionBegin = 45;
        public const int cViewNotification_SelectionEnd = 46;
        public const int cViewNotification_SelectionBatchClear = 47;
        public const int cViewNotification_UpdateLogicalCursorPosition = 48;
        public const int cViewNotification_BoardFlipped = 49;
        public const int cViewNotification_WindowExtentsChanged = 50;
        public const int cViewNotification_WindowCenter = 51;
        public const int cViewNotification_DisplayUnitsChanged = 52;
        public const int cViewNotification_LayerStackChanged = 53;
        public const int cViewNotification_BoardOutlineChanged = 54;
        public const int cViewNotification_LayerVisibilityChanged = 55;
        public const int cViewNotification_ViewConfigurationChanged = 56;
        public const int cViewNotification_SheetChanged = 57;
        public const int cViewNotification_InvalidateSceneData = 58;
        public const int cViewNotification_ProjectVariantChanged = 59;
        public const int cViewNotification_NetLengthChanged = 60;
        public const int cViewNotification_DocumentClosed = 61;
        public const int cViewNotification_SelectionFilterChanged = 62;
        public const int cViewNotification_LayerSetsChanged = 63;
        public const int cViewNotification_PinPairsUpdate = 64;
        public const int cViewNotification_PinPairsCreate = 65;
        public const int cViewNotification_PadViaLibraryChanged = 66;
        public const int cViewNotification_DrillSymbolsChanged = 67;
        /// <summary>
        /// 68 to 70 are skipped. Codes from 71 run unbroken to 82, the highest value here, so a
        /// table indexed directly by code needs 83 entries.
        /// </summary>
        public const int cViewNotification_UnionAdd = 71;
        public const int cViewNotification_UnionDelete = 72;
        public const int cViewNotification_UnionAddPrimitive = 73;
        public const int cViewNotification_UnionRemovePrimitive = 74;
        public const int cViewNotification_NetColorOverrideChanged = 75;
        public const int cViewNotification_BoardOriginChanged = 76;
        public const int cViewNotification_BoardGridsAndGuidesChanged = 77;
        public const int cViewNotification_OnIdle = 78;
        public const int cViewNotification_BodyVisibilityChanged = 79;
        public const int cViewNotification_CurrentLayerChanged = 80;
        public const int cViewNotification_AutoTraceTuning = 81;
        public const int cViewNotification_UpdateActiveAndRestrictedLayers = 82;
    }
}
