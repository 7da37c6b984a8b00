// Stand-in for the host's interop interface SCHInterfaces.IPreferences.
namespace SCHInterfaces
{
    public interface IPreferences
    {
        int GridPresetsCount(Rt_Schematic.TUnitSystem unitSystem);
        RT_Objects.IGridSetting GridPresetAt(Rt_Schematic.TUnitSystem unitSystem, int index);
        Rt_Schematic.TMultiPartNamingMethod Get_MultiPartNamingMethod();
        string Get_MultiPartSeparator();
        int Get_SheetStyle_XSize(Rt_Schematic.TSheetStyle style);
        int Get_SheetStyle_YSize(Rt_Schematic.TSheetStyle style);
        int Get_SheetStyle_XZones(Rt_Schematic.TSheetStyle style);
        int Get_SheetStyle_YZones(Rt_Schematic.TSheetStyle style);
        int Get_SheetStyle_MarginWidth(Rt_Schematic.TSheetStyle style);
        bool Get_AllowDeviceSheetEditing();
        RT_Workspace.TCrossRefSheetStyle Get_CrossRefSheetStyle();
        RT_Workspace.TCrossRefLocationStyle Get_CrossRefLocationStyle();
        bool Get_DefaultPrimOverridesLibraryComment();
        bool Get_DefaultPrimOverridesLibraryDesignator();
        bool Get_DefaultPrimsPermanent();
        Rt_Schematic.TCursorShape Get_GraphicsCursorStyle();
        bool Get_DisableFileFormatReportBackward();
        bool Get_DisableFileFormatReportForward();
        int Get_AF_DimLevel();
        uint Get_ResizeColor();
        uint Get_MultiSelectionColor();
        bool Get_SingleSlashNegation();
        bool Get_DisplayNameSpecialString();
        bool Get_DisplayStringsAsRotated();
        uint Get_EmptyValueTextColor();
        bool Get_RunInPlaceEditing();
        bool Get_MustHoldShiftToSelect();
        Rt_Schematic.TObjectSet Get_HoldShiftToSelectObjectSet();
        bool Get_Metafile_Notes();
        bool Get_Metafile_NotesCollapsed();
        bool Get_Metafile_NoERCMarkers();
        string Get_Metafile_StrNoERCSymbolsToShow();
        bool Get_Metafile_Probes();
        bool Get_DoubleClickRunsInspector();
        ISch_SelectionFilter GetInspectorSelectionFilter(string documentKind);
        TChosenDocumentScope Get_DocumentScope();
        void Set_DocumentScope(TChosenDocumentScope value);
        RT_Workspace.TLibraryScope Get_LibraryScope();
        void Set_LibraryScope(RT_Workspace.TLibraryScope value);
        bool Get_AddTemplateToClipBoard();
        bool Get_ResetPartsDesignatorsOnPaste();
        bool Get_UseHarnessColor();
        bool Get_ShowSheetEntryDirection();
        bool Get_ShowPinDirection();
        int Get_PinNameMargin();
        int Get_PinNumberMargin();
        uint SmartVisibleGridColor(uint areaColor);
        Rt_Schematic.TVisibleGrid Get_VisibleGridStyle();
        bool Get_ManualJunctionsDisplay();
        uint Get_ManualJunctionsColor();
        Rt_Schematic.TSize Get_ManualJunctionsSize();
        bool Get_WatermarkDeviceSheet();
        bool Get_WatermarkReadOnlySheet();
        void ReportUsageStatistics();
    }
}
