/*
 * Read-only view of the schematic settings for the session: library, recovery, template and
 * temporary folder paths, grids and sheet styles, cross-reference styles, default object flags and
 * interface options. Callers depend only on this interface, so they do not change when the
 * settings come from a different source.
 */
using System.Collections.Generic;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Sch.Base.Settings;

/// <summary>
/// Schematic settings of the session: from the SCH server's preferences, or fixed defaults.
/// </summary>
public interface IGlobalSettings
{
    IReadOnlyList<SheetFolderInfo> DeviceSheetsFolders { get; }
    bool IsNoGUIMode();
    bool IsSheetsCacheEnabled();
    /// <summary>
    /// Grids are asked for one unit system at a time, so imperial and metric callers may get
    /// different lists.
    /// </summary>
    IReadOnlyList<Grid> GetGrids(TUnitSystem unitSystem);
    SheetStyle GetSheetStyle(TSheetStyle sheetStyle);
    string GetMelnotroSystemFolderPath();
    string GetMelnotroSystemTemplatesPath();
    string GetDefaultLibraryPath();
    string GetDefaultRecoveryPath();
    string GetReleaseTemporaryFolderPath();
    string GetRevisionsTemporaryFolderPath();
    bool GetDefaultPrimOverridesLibraryComment();
    bool GetDefaultPrimOverridesLibraryDesignator();
    MultiPartNaming GetMultiPartNaming();
    TCrossRefSheetStyle GetCrossRefSheetStyle();
    TCrossRefLocationStyle GetCrossRefLocationStyle();
    bool GetAllowDeviceSheetEditing();
    bool GetDefaultPrimsPermanent();
    TCursorShape GetGraphicsCursorStyle();
    bool GetDisableFileFormatReportBackward();
    bool GetDisableFileFormatReportForward();
}
