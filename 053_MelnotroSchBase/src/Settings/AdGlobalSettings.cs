/*
 * Holds a read-only snapshot of the schematic and workspace preferences that
 * GlobalSettingsProvider reads from the host, and answers IGlobalSettings from it. The full
 * constructor takes every value at once, and each getter then returns its stored field, except
 * that grids and sheet styles are looked up by the integer value of the requested enum. Two
 * queries, GUI mode and the sheet cache, return constants instead of stored values. The
 * parameterless constructor leaves every path null, every flag false, every enum at its zero value
 * and every grid and sheet style slot at its default.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using RT_Objects;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Base.Settings;

public class AdGlobalSettings : IGlobalSettings
{
    private readonly string revisionsTemporaryFolderPath;

    /// <summary>
    /// One slot per TUnitSystem name so GetGrids can index by the enum's integer value; the full
    /// constructor replaces this array with the caller's.
    /// </summary>
    private readonly IReadOnlyList<Grid>[] grids = new IReadOnlyList<Grid>[Enum.GetNames(typeof(TUnitSystem)).Length];
    /// <summary>
    /// Sized like grids but per TSheetStyle, for GetSheetStyle.
    /// </summary>
    private readonly SheetStyle[] sheetStyles = new SheetStyle[Enum.GetNames(typeof(TSheetStyle)).Length];
    private readonly string melnotroSystemFolderPath;
    private readonly string melnotroTemplatesFolderPath;
    private readonly string defaultLibraryPath;
    private readonly string defaultRecoveryPath;
    private readonly string releaseTemporaryFolderPath;
    private readonly MultiPartNaming multiPartNaming;
    private readonly bool allowDeviceSheetEditing;
    private readonly TCrossRefSheetStyle crossRefSheetStyle;
    private readonly TCrossRefLocationStyle crossRefLocationStyle;
    private readonly bool defaultPrimOverridesLibraryComment;
    private readonly bool defaultPrimOverridesLibraryDesignator;
    private readonly bool defaultPrimsPermanent;
    private readonly TCursorShape graphicsCursorStyle;
    private readonly bool disableFileFormatReportBackward;
    private readonly bool disableFileFormatReportForward;

    /// <summary>
    /// Empty unless the full constructor supplies the device sheet folder list.
    /// </summary>
    public IReadOnlyList<SheetFolderInfo> DeviceSheetsFolders { get; } = new List<SheetFolderInfo>();

    /// <summary>
    /// GlobalSettingsProvider holds an instance built this way until its first successful Refresh,
    /// so GetGrids returns null for every unit system until then.
    /// </summary>
    public AdGlobalSettings()
    {
    }

    // ReSharper disable once TooManyDependencies
    public AdGlobalSettings(string revisionsTemporaryFolderPath, IReadOnlyList<Grid>[] grids, SheetStyle[] sheetStyles, string melnotroSystemFolderPath, string melnotroTemplatesFolderPath,
        string defaultLibraryPath, string defaultRecoveryPath, string releaseTemporaryFolderPath, MultiPartNaming multiPartNaming, bool allowDeviceSheetEditing,
        TCrossRefSheetStyle crossRefSheetStyle, TCrossRefLocationStyle crossRefLocationStyle, bool defaultPrimOverridesLibraryComment, bool defaultPrimOverridesLibraryDesignator,
        bool defaultPrimsPermanent, TCursorShape graphicsCursorStyle, bool disableFileFormatReportBackward, bool disableFileFormatReportForward, IReadOnlyList<SheetFolderInfo> deviceSheetsFolders)
    {
        // Arrays and the folder list are kept by reference, not copied, so later changes the
        // caller makes to them show through the getters.
        this.revisionsTemporaryFolderPath = revisionsTemporaryFolderPath;
        this.grids = grids;
        this.sheetStyles = sheetStyles;
        this.melnotroSystemFolderPath = melnotroSystemFolderPath;
        this.melnotroTemplatesFolderPath = melnotroTemplatesFolderPath;
        this.defaultLibraryPath = defaultLibraryPath;
        this.defaultRecoveryPath = defaultRecoveryPath;
        this.releaseTemporaryFolderPath = releaseTemporaryFolderPath;
        this.multiPartNaming = multiPartNaming;
        this.allowDeviceSheetEditing = allowDeviceSheetEditing;
        this.crossRefSheetStyle = crossRefSheetStyle;
        this.crossRefLocationStyle = crossRefLocationStyle;
        this.defaultPrimOverridesLibraryComment = defaultPrimOverridesLibraryComment;
        this.defaultPrimOverridesLibraryDesignator = defaultPrimOverridesLibraryDesignator;
        this.defaultPrimsPermanent = defaultPrimsPermanent;
        this.graphicsCursorStyle = graphicsCursorStyle;
        this.disableFileFormatReportBackward = disableFileFormatReportBackward;
        this.disableFileFormatReportForward = disableFileFormatReportForward;
        this.DeviceSheetsFolders = deviceSheetsFolders;
    }

    /// <summary>
    /// Constant false, unlike ArkGlobalSettings, which reports true.
    /// </summary>
    public bool IsNoGUIMode()
    {
        return false;
    }

    /// <summary>
    /// Constant true, not read from the host preferences.
    /// </summary>
    public bool IsSheetsCacheEnabled()
    {
        return true;
    }

    public IReadOnlyList<Grid> GetGrids(TUnitSystem unitSystem)
    {
        // Relies on TUnitSystem values being 0-based array indexes; a value past the array's end
        // throws IndexOutOfRangeException.
        return this.grids[(int)unitSystem];
    }

    public SheetStyle GetSheetStyle(TSheetStyle sheetStyle)
    {
        // Same indexing rule as GetGrids, over TSheetStyle.
        return this.sheetStyles[(int)sheetStyle];
    }

    public string GetMelnotroSystemFolderPath()
    {
        return this.melnotroSystemFolderPath;
    }

    public string GetMelnotroSystemTemplatesPath()
    {
        return this.melnotroTemplatesFolderPath;
    }

    public string GetDefaultLibraryPath()
    {
        return this.defaultLibraryPath;
    }

    public string GetDefaultRecoveryPath()
    {
        return this.defaultRecoveryPath;
    }

    public string GetReleaseTemporaryFolderPath()
    {
        return this.releaseTemporaryFolderPath;
    }

    public string GetRevisionsTemporaryFolderPath()
    {
        // The value GlobalSettingsProvider passes in is the Revisions folder under the current
        // user's temp path.
        return this.revisionsTemporaryFolderPath;
    }

    public bool GetDefaultPrimOverridesLibraryComment()
    {
        return this.defaultPrimOverridesLibraryComment;
    }

    public bool GetDefaultPrimOverridesLibraryDesignator()
    {
        return this.defaultPrimOverridesLibraryDesignator;
    }

    public MultiPartNaming GetMultiPartNaming()
    {
        return this.multiPartNaming;
    }

    public TCrossRefSheetStyle GetCrossRefSheetStyle()
    {
        return this.crossRefSheetStyle;
    }

    public TCrossRefLocationStyle GetCrossRefLocationStyle()
    {
        return this.crossRefLocationStyle;
    }

    public bool GetAllowDeviceSheetEditing()
    {
        return this.allowDeviceSheetEditing;
    }

    public bool GetDefaultPrimsPermanent()
    {
        return this.defaultPrimsPermanent;
    }

    public TCursorShape GetGraphicsCursorStyle()
    {
        return this.graphicsCursorStyle;
    }

    public bool GetDisableFileFormatReportBackward()
    {
        return this.disableFileFormatReportBackward;
    }

    public bool GetDisableFileFormatReportForward()
    {
        return this.disableFileFormatReportForward;
    }
}
