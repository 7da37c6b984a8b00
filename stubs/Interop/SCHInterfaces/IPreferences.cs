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
    }
}
