/*
 * Supplies fixed settings for the mode GlobalSettingsProvider selects when arkProcess is true,
 * with no host preferences read. Folder getters return one constant relative name, the revisions
 * folder lies under the temp path, grid presets and sheet styles come from built-in tables, and
 * the remaining flags and styles are hard-coded answers. GUI mode, the sheet cache flag and
 * multi-part naming are virtual so a subclass can change them. DefaultSheetStyles holds the
 * built-in sheet table and hands out copies of it.
 */
using System.Collections.Generic;
using System.IO;
using Melnotro.Sch.Base.Utils;
using RT_Workspace;
using Rt_Schematic;

namespace Melnotro.Sch.Base.Settings;

public class ArkGlobalSettings : IGlobalSettings
{
    /// <summary>
    /// A relative name with no directory part, returned by the five folder-path getters below.
    /// </summary>
    private const string FakeDirectoryPath = "___fake_directory_path";

    /// <summary>
    /// Indexed by the integer value of TUnitSystem: the first list answers value 0 and the second
    /// value 1, and any other value makes GetGrids throw IndexOutOfRangeException because the array
    /// has only two entries.
    /// </summary>
    private readonly IReadOnlyList<Grid>[] grids =
    {
        new List<Grid>
        {
            // All presets here are switched on, with sizes 100000, 500000 and 1000000 in this
            // first list.
            new Grid
            {
                On = true,
                Size = 100000
            },
            new Grid
            {
                On = true,
                Size = 500000
            },
            new Grid
            {
                On = true,
                Size = 1000000
            }
        },
        new List<Grid>
        {
            new Grid
            {
                // The second list's sizes are fractional literals passed through RoundStd and then
                // truncated to int by the cast.
                On = true,
                Size = (int)393700.7874015748.RoundStd()
            },
            new Grid
            {
                On = true,
                Size = (int)984251.968503937.RoundStd()
            },
            new Grid
            {
                On = true,
                Size = (int)1968503.937007874.RoundStd()
            }
        }
    };

    /// <summary>
    /// GetDefaults returns a fresh copy, so each instance owns its own array.
    /// </summary>
    private readonly SheetStyle[] sheetStyles = DefaultSheetStyles.GetDefaults();

    /// <summary>
    /// Constant true; virtual so a subclass can report a GUI session instead.
    /// </summary>
    public virtual bool IsNoGUIMode()
    {
        return true;
    }

    public virtual bool IsSheetsCacheEnabled()
    {
        return true;
    }

    public IReadOnlyList<Grid> GetGrids(TUnitSystem unitSystem)
    {
        return this.grids[(int)unitSystem];
    }

    /// <summary>
    /// Entry i of the built-in table serves TSheetStyle value i; values past its last entry throw
    /// IndexOutOfRangeException.
    /// </summary>
    public SheetStyle GetSheetStyle(TSheetStyle sheetStyle)
    {
        return this.sheetStyles[(int)sheetStyle];
    }

    public string GetMelnotroSystemFolderPath()
    {
        return FakeDirectoryPath;
    }

    public string GetMelnotroSystemTemplatesPath()
    {
        return FakeDirectoryPath;
    }

    public string GetDefaultLibraryPath()
    {
        return FakeDirectoryPath;
    }

    public string GetDefaultRecoveryPath()
    {
        return FakeDirectoryPath;
    }

    public string GetReleaseTemporaryFolderPath()
    {
        return FakeDirectoryPath;
    }

    public virtual MultiPartNaming GetMultiPartNaming()
    {
        // this is default, no need to query user settings
        return MultiPartNaming.eAlpha;
    }

    public TCrossRefSheetStyle GetCrossRefSheetStyle()
    {
        return TCrossRefSheetStyle.sscPort; // Default value
    }

    public TCrossRefLocationStyle GetCrossRefLocationStyle()
    {
        return TCrossRefLocationStyle.slsWire;
    }

    public bool GetAllowDeviceSheetEditing()
    {
        return false;
    }

    public bool GetDefaultPrimsPermanent()
    {
        return false;
    }

    public TCursorShape GetGraphicsCursorStyle()
    {
        return TCursorShape.crsrShapeHollow; // Default value
    }

    /// <summary>
    /// Both file-format report switches are disabled in this mode.
    /// </summary>
    public bool GetDisableFileFormatReportBackward()
    {
        return true;
    }

    public bool GetDisableFileFormatReportForward()
    {
        return true;
    }

    public string GetRevisionsTemporaryFolderPath()
    {
        // Computed on each call from the current user's temp folder, matching the path
        // GlobalSettingsProvider passes to AdGlobalSettings.
        return Path.Combine(System.IO.Path.GetTempPath(), "Revisions");
    }

    public bool GetDefaultPrimOverridesLibraryComment()
    {
        return false;
    }

    public bool GetDefaultPrimOverridesLibraryDesignator()
    {
        return false;
    }

    /// <summary>
    /// Always empty here.
    /// </summary>
    public IReadOnlyList<SheetFolderInfo> DeviceSheetsFolders { get; } = new List<SheetFolderInfo>();
}

/// <summary>
/// Owns the built-in sheet style table; its order must follow TSheetStyle values because
/// GetSheetStyle indexes the copy by them.
/// </summary>
public static class DefaultSheetStyles
{
    /// <summary>
    /// Eighteen entries, each giving the sheet's XSize and YSize, zone counts per axis and margin
    /// width; every entry uses 4 Y zones.
    /// </summary>
    private static readonly SheetStyle[] DefaultValues =
    {
        new SheetStyle
        {
            XSize = 115000000,
            YSize = 76000000,
            XZones = 4,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 155000000,
            YSize = 111000000,
            XZones = 8,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 223000000,
            YSize = 157000000,
            XZones = 8,
            YZones = 4,
            MarginWidth = 3000000
        },
        new SheetStyle
        {
            XSize = 315000000,
            YSize = 223000000,
            XZones = 12,
            YZones = 4,
            MarginWidth = 3000000
        },
        new SheetStyle
        {
            XSize = 446000000,
            YSize = 315000000,
            XZones = 16,
            YZones = 4,
            MarginWidth = 4000000
        },
        new SheetStyle
        {
            XSize = 95000000,
            YSize = 75000000,
            XZones = 4,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 150000000,
            YSize = 95000000,
            XZones = 6,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 200000000,
            YSize = 150000000,
            XZones = 6,
            YZones = 4,
            MarginWidth = 3000000
        },
        new SheetStyle
        {
            XSize = 320000000,
            YSize = 200000000,
            XZones = 8,
            YZones = 4,
            MarginWidth = 3000000
        },
        new SheetStyle
        {
            XSize = 420000000,
            YSize = 320000000,
            XZones = 16,
            YZones = 4,
            MarginWidth = 4000000
        },
        new SheetStyle
        {
            XSize = 110000000,
            YSize = 85000000,
            XZones = 4,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 140000000,
            YSize = 85000000,
            XZones = 4,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 170000000,
            YSize = 110000000,
            XZones = 6,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 99000000,
            YSize = 79000000,
            XZones = 4,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 154000000,
            YSize = 99000000,
            XZones = 6,
            YZones = 4,
            MarginWidth = 2000000
        },
        new SheetStyle
        {
            XSize = 206000000,
            YSize = 156000000,
            XZones = 6,
            YZones = 4,
            MarginWidth = 3000000
        },
        new SheetStyle
        {
            XSize = 326000000,
            YSize = 206000000,
            XZones = 8,
            YZones = 4,
            MarginWidth = 3000000
        },
        new SheetStyle
        {
            XSize = 428000000,
            YSize = 328000000,
            XZones = 16,
            YZones = 4,
            MarginWidth = 4000000
        }
    };

    public static SheetStyle[] GetDefaults()
    {
        // Array.Clone returns a new array holding the same entries, so replacing a slot in the
        // result leaves DefaultValues untouched; the copy is shallow.
        return (SheetStyle[])DefaultValues.Clone();
    }
}
