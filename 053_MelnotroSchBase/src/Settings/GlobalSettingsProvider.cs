/*
 * Chooses and keeps the current IGlobalSettings for the process. The constructor installs an empty
 * AdGlobalSettings or a fixed ArkGlobalSettings according to arkProcess. When arkProcess is false,
 * Init or Refresh query the host's schematic server, workspace and device sheet manager and
 * replace GlobalSettings with a new snapshot. If the schematic server or its preferences interface
 * is unavailable, the previous settings stay in place and the provider stays uninitialized, so a
 * later Init tries again; when arkProcess is true, Refresh does nothing.
 */
using System;
using System.Collections.Generic;
using Melnotro.Sch.Base.Utils;
using DXP;
using NLog;
using RT_ClientServerInterface;
using RT_IntegratedLibrary;
using RT_Objects;
using RT_Workspace;
using Rt_Schematic;
using SCHInterfaces;

namespace Melnotro.Sch.Base.Settings;

public class GlobalSettingsProvider : IGlobalSettingsProvider
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    private readonly string revisionsTemporaryFolderPath;

    private readonly bool arkProcess;
    /// <summary>
    /// Set only by the first successful load; it decides whether Init loads and which log line
    /// Refresh writes.
    /// </summary>
    private bool initialized;

    public IGlobalSettings GlobalSettings { get; private set; }

    public GlobalSettingsProvider(bool arkProcess)
    {
        this.arkProcess = arkProcess;
        // Computed once here and passed to every AdGlobalSettings this provider builds.
        revisionsTemporaryFolderPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Revisions");
        IGlobalSettings globalSettings = !arkProcess ? new AdGlobalSettings() : new ArkGlobalSettings();
        GlobalSettings = globalSettings;
    }

    public void Init()
    {
        // Repeated calls after a successful load do nothing; call Refresh to reload on purpose.
        if (!initialized) Refresh();
    }

    public void Refresh()
    {
        if (!arkProcess)
        {
            AdGlobalSettings adGlobalSettings = LoadAdGlobalSettings();
            // Null means the server was missing or lacked IPreferences; GlobalSettings then keeps
            // its previous object.
            if (adGlobalSettings != null)
            {
                GlobalSettings = adGlobalSettings;

                if (!initialized)
                {
                    initialized = true;
                    Logger.Info("Global settings initialized");
                }
                else
                {
                    Logger.Info("Global settings refreshed");
                }
            }
        }
    }

    private AdGlobalSettings LoadAdGlobalSettings()
    {
        IServerModule schServer = GetSchServer();
        // Covers both a null server and one that does not implement IPreferences.
        if (!(schServer is IPreferences schSettings)) return null;

        // Sized for every TUnitSystem name, so GetGrids can index it by enum value.
        IReadOnlyList<Grid>[] grids = new IReadOnlyList<Grid>[Enum.GetNames(typeof(TUnitSystem)).Length];
        // Only these two systems are filled. Any other enum value stays null in grids.
        foreach (TUnitSystem unitSystem in new[] { TUnitSystem.eImperial, TUnitSystem.eMetric })
        {
            List<Grid> unitGrids = new List<Grid>();

            // Each preset COM object is wrapped and read, and the using declaration disposes its
            // wrapper at the end of the iteration.
            for (int i = 0, count = schSettings.GridPresetsCount(unitSystem); i < count; i++)
            {
                using ComWrapperExt<IGridSetting> w = new ComWrapperExt<IGridSetting>(schSettings.GridPresetAt(unitSystem, i), schSettings, false);

                unitGrids.Add(new Grid
                {
                    On = w.Value.GetState_SnapGridOn(),
                    Size = w.Value.GetState_SnapGridSize()
                });
            }

            grids[(int)unitSystem] = unitGrids;
        }

        // eMPNameDot maps to eAlpha; any other method maps to eNumeric when the separator is "."
        // and to eUnderscore otherwise, so a separator of "_" gives eUnderscore.
        var multiPartNaming = schSettings.Get_MultiPartNamingMethod() == TMultiPartNamingMethod.eMPNameDot
            ? MultiPartNaming.eAlpha
            : schSettings.Get_MultiPartSeparator().Equals(".")
                ? MultiPartNaming.eNumeric
                : MultiPartNaming.eUnderscore;

        SheetStyle[] sheetStyles = new SheetStyle[Enum.GetNames(typeof(TSheetStyle)).Length];
        // Every TSheetStyle value gets its slot filled from the host, indexed by the value's
        // integer so it matches GetSheetStyle.
        foreach (var sheetStyle in (TSheetStyle[])Enum.GetValues(typeof(TSheetStyle)))
        {
            sheetStyles[(int)sheetStyle].XSize = schSettings.Get_SheetStyle_XSize(sheetStyle);
            sheetStyles[(int)sheetStyle].YSize = schSettings.Get_SheetStyle_YSize(sheetStyle);
            sheetStyles[(int)sheetStyle].XZones = schSettings.Get_SheetStyle_XZones(sheetStyle);
            sheetStyles[(int)sheetStyle].YZones = schSettings.Get_SheetStyle_YZones(sheetStyle);
            sheetStyles[(int)sheetStyle].MarginWidth = schSettings.Get_SheetStyle_MarginWidth(sheetStyle);
        }

        var workSpace = IoCProvider.ResolveOptional<IWorkspace>();
        string defaultLibraryPath;
        string defaultRecoveryPath;
        string releaseTemporaryFolder;
        // With no IWorkspace registered, workSpace?. passes null into the wrapper, and the ?. on
        // Value leaves each of the three paths null whenever Value is null.
        using (ComWrapperExt<IWorkspacePreferences> workSpaceSettings = new ComWrapperExt<IWorkspacePreferences>(workSpace?.DM_Preferences(), workSpace, false))
        {
            defaultLibraryPath = workSpaceSettings.Value?.GetDefaultLibraryPath();
            defaultRecoveryPath = workSpaceSettings.Value?.GetDefaultRecoveryPath();
            releaseTemporaryFolder = workSpaceSettings.Value?.GetReleasesTemporaryFolder();
        }

        return new AdGlobalSettings(revisionsTemporaryFolderPath, grids, sheetStyles, GlobalVars.ClientApi.SpecialFolder_MelnotroSystem(),
            GlobalVars.ClientApi.SpecialFolder_DesignTemplates(),
            defaultLibraryPath,
            defaultRecoveryPath,
            releaseTemporaryFolder,
            multiPartNaming,
            schSettings.Get_AllowDeviceSheetEditing(),
            schSettings.Get_CrossRefSheetStyle(), schSettings.Get_CrossRefLocationStyle(),
            schSettings.Get_DefaultPrimOverridesLibraryComment(),
            schSettings.Get_DefaultPrimOverridesLibraryDesignator(),
            schSettings.Get_DefaultPrimsPermanent(),
            schSettings.Get_GraphicsCursorStyle(),
            schSettings.Get_DisableFileFormatReportBackward(),
            schSettings.Get_DisableFileFormatReportForward(),
            GetDeviceSheetsFolders());
    }

    private IReadOnlyList<SheetFolderInfo> GetDeviceSheetsFolders()
    {
        var deviceSheetsFolders = new List<SheetFolderInfo>();

        var deviceSheetManager = IoCProvider.Resolve<IDeviceSheetManager>();
        // Folder paths and subfolder flags are read at the same index, keeping the manager's
        // order.
        for (int i = 0, count = deviceSheetManager.GetFoldersCount(); i < count; i++)
        {
            deviceSheetsFolders.Add(new SheetFolderInfo(deviceSheetManager.GetFolders_FolderPath(i), deviceSheetManager.GetFolders_SearchSubFolders(i)));
        }

        return deviceSheetsFolders;
    }

    private IServerModule GetSchServer()
    {
        // Any exception from the lookup is swallowed and reported as null, which makes
        // LoadAdGlobalSettings return null.
        try
        {
            return GlobalVars.Client.GetServerModuleByName("SCH");
        }
        catch (Exception)
        {
            return null;
        }
    }
}

public class SheetFolderInfo
{
    public string Path { get; }
    public bool SearchSubFolders { get; }

    public SheetFolderInfo(string path, bool searchSubFolders)
    {
        // A null path is stored as an empty string, so Path is never null.
        Path = path ?? string.Empty;
        SearchSubFolders = searchSubFolders;
    }
}
