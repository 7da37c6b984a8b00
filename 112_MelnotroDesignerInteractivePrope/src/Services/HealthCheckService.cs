/*
 * Keeps an in-memory set of health-check categories for one PCB board and fills it from that
 * board's health check manager. SetUp stores the board and callbacks, builds the category
 * dictionary, registers this object as the manager's observer and replays the last stored results.
 * RunCheckForCategoryAsync starts new checks later. The manager reports back through the observer
 * methods: OnStart clears a category and marks it as running, OnAddRecord adds issues, and OnDone
 * or OnCancelled unmark it, firing the end callback once nothing is running. The shared silent
 * flag stops the start and end callbacks while replays or requested checks are being issued.
 */
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents.HealthCheckDataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums.HealthCheck;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;

public class HealthCheckService : IHealthCheckService, IPCB_HealthCheckManagerObserver
{
    #region Fields

    /// <summary>
    /// Keyed by check id. The observer methods act only on ids held here, so checks that
    /// GetCategoriesList left out are ignored when the manager reports them.
    /// </summary>
    private IDictionary<THealthCheckId, HealthCheckCategoryDataObject> categories;
    private Action onCheckingStart;
    private Action onCheckingEnd;

    private IPCB_Board board;
    /// <summary>
    /// Wraps a fix action in the caller's undo/redo handling. FixIssues skips it when the issues
    /// handle undo/redo themselves.
    /// </summary>
    private Action<Action> undoRedoExecutor;
    /// <summary>
    /// Ids that have had OnStart but not yet OnDone or OnCancelled. The start callback fires when
    /// this goes from empty to one entry, and the end callback fires when it becomes empty again.
    /// </summary>
    private List<THealthCheckId> checksInProgress;
    /// <summary>
    /// While true, StartChecking and EndChecking skip their callbacks. It is set only for the span
    /// of InitIssuesFromLastResults and RunCheckForCategoryAsync.
    /// </summary>
    private bool silent;
    private IAnalyticsService analyticsService;

    #endregion

    #region Public Methods

    /// <summary>
    /// Must run before any other member, because the other methods and the observer callbacks read
    /// the fields and the dictionary set here. board, undoRedoExecutor and analyticsService are
    /// stored before the null checks. A throw for a missing callback therefore leaves them assigned
    /// while categories stays unbuilt. analyticsService may be null; it is only used through a
    /// null-conditional call.
    /// </summary>
    public void SetUp(
        IPCB_Board board,
        Action<Action> undoRedoExecutor,
        Action startCheck,
        Action endCheck,
        IAnalyticsService analyticsService)
    {
        this.board = board;
        this.undoRedoExecutor = undoRedoExecutor;
        this.analyticsService = analyticsService;
        onCheckingStart = startCheck;

        if (onCheckingStart == null)
        {
            throw new ArgumentNullException(nameof(onCheckingStart));
        }

        onCheckingEnd = endCheck;

        if (onCheckingEnd == null)
        {
            throw new ArgumentNullException(nameof(onCheckingEnd));
        }

        // The categories and the in-progress list are created before this object registers as
        // observer. OnStart and OnAddRecord read both and would hit null if the manager called
        // back straight away.
        InitCategories();
        checksInProgress = new();
        // With no live board, or a board without a manager, nothing is registered and no results
        // will arrive.
        GetHealthCheckManagerForCurrentBoard()?.AddObserver(this);
        // Replays stored results so issues from the last run show up without starting a new check.
        InitIssuesFromLastResults();
    }

    /// <summary>
    /// Asks the manager to resend each category's last results instead of checking again. silent
    /// keeps these replays from firing the start and end callbacks.
    /// </summary>
    public void InitIssuesFromLastResults()
    {
        silent = true;
        foreach (var (_, category) in categories)
        {
            RunCheckCategory(category, true);
        }
        silent = false;
    }

    public IEnumerable<HealthCheckCategoryDataObject> GetCategories()
    {
        return categories.Values;
    }

    public async Task<CheckStatus> RunCheckForCategoryAsync(HealthCheckCategoryDataObject category)
    {
        // The await hands an unfinished task back to the caller before any clearing or checking is
        // done.
        await Task.Delay(1);
        silent = true;
        // Clears before requesting so issues from the previous run don't stay listed. The
        // category's id must be a key of categories, or the indexer throws.
        ClearIssuesForCategory(category.Description.Id);
        // Error only when no manager is available. Done means the check was requested, not that
        // its issues have arrived.
        var result = RunCheckCategory(category);
        silent = false;
        return result;
    }

    /// <summary>
    /// Runs Fix on every issue of the category, drops the ones that report success, and records the
    /// use in analytics.
    /// </summary>
    public void FixIssues(HealthCheckCategoryDataObject healthCheckCategory)
    {
        var fixAction = () =>
        {
            var issuesToRemove = new List<HealthCheckIssueDataObject>();

            foreach (var item in healthCheckCategory.Issues)
            {
                // Only issues whose Fix returns true are removed; failed ones stay listed.
                // Removals are gathered and applied after the loop so Issues is not changed while
                // it is being enumerated.
                if (item.Fix())
                {
                    issuesToRemove.Add(item);
                }
            }

            foreach (var item in issuesToRemove)
            {
                healthCheckCategory.Issues.Remove(item);
            }
        };

        // Both branches break after the first item, so the first issue alone decides the result.
        // It is true when that issue handles undo/redo itself, and false for an empty Issues
        // collection.
        Func<bool> isImplHandleUndo = () =>
        {
            var areAllIssuesOperateOnImpl = false;
            foreach (var issue in healthCheckCategory.Issues)
            {
                if (!issue.IsUndoRedoHandledByImpl())
                {
                    areAllIssuesOperateOnImpl = false;
                    break;
                }
                else
                {
                    areAllIssuesOperateOnImpl = true;
                    break;
                }
            }

            return areAllIssuesOperateOnImpl;
        };

        // When the result is true, fixAction runs directly. Otherwise it goes through
        // undoRedoExecutor, which provides the undo/redo wrapping.
        if (isImplHandleUndo())
        {
            fixAction();
        }
        else
        {
            undoRedoExecutor(fixAction);
        }

        // The feature name is the category name with spaces removed plus ".Fix"; for example, a
        // name "Zero Area" gives "ZeroArea.Fix". Nothing is tracked when SetUp got no analytics
        // service.
        analyticsService?.TrackRawFeature(
            "PCB.HCM",
            $"{healthCheckCategory.Description.Name.Replace(" ", "")}.Fix");
    }

    public void ClearIssuesForCategory(THealthCheckId checkId)
    {
        // Throws KeyNotFoundException for an id that has no category.
        categories[checkId].Issues.Clear();
    }

    public void ShowIssueDetails(HealthCheckIssueDataObject issue)
    {
        issue.NavigateTo();
    }

    public IPCB_Board GetBoard()
    {
        // Returns null instead of a board whose native object is gone.
        return IsBoardAlive(board) ? board : null;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Dictionary.Add throws on a repeated id, so every category id from GetCategoriesList must be
    /// unique. Null entries are skipped.
    /// </summary>
    private void InitCategories()
    {
        var categoriesList = GetCategoriesList();
        categories = new Dictionary<THealthCheckId, HealthCheckCategoryDataObject>();

        foreach (var category in categoriesList)
        {
            if (category != null)
            {
                categories.Add(category.Description.Id, category);
            }
        }
    }

    /// <summary>
    /// Builds the categories in a fixed order, each with its id, group name, problem text, fix
    /// hints and warning level. Returns an empty list when the board has no manager. A 3D-routed
    /// board skips 14 categories and keeps the six always built, plus the mirrored-footprint one
    /// when its option is supported. Any other board gets 20, or 21 with that option.
    /// </summary>
    private IList<HealthCheckCategoryDataObject> GetCategoriesList()
    {
        var hcm = GetHealthCheckManagerForCurrentBoard();
        var categoriesList = new List<HealthCheckCategoryDataObject>();

        if (hcm == null)
            return categoriesList;

        //IPCB_Board3D has property that defines the type of the board.
        var is3dBoard = board as IPCB_Board3D;
        // Boards that don't implement IPCB_Board3D count as not 3D-routed, so they get the full
        // set.
        var is3dBoardRouted = (is3dBoard != null && is3dBoard.Is3DRouted());

#pragma warning disable SA1118 // Parameter should not span multiple lines
        categoriesList.Add(
            HealthCheckCategoryDataObject.Create(
                hcm,
                THealthCheckId.eHealthCheckId_RGN_SelfIntersection,
                "Regions",
                "Self-intersections in region outlines result in incorrect fabrication outputs and issues " +
                    "during MCAD collaboration.",
                "- You can fix the issues manually by editing the outlines of offending regions.",
                WarningLevel.Medium));

        if(!is3dBoardRouted)
        {
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_RGN_Wires_Micro,
                    "Regions",
                    "Micro-segments (smaller than 0.03 mil) in region outlines result in issues during " +
                    "MCAD collaboration.",
                    "- Click the Fix button to automatically perform the cleanup of microsegments " +
                    "(smaller than 0.03 mil) in region outlines.\n\r- You can fix the issues manually by " +
                    "editing the region shape.",
                    WarningLevel.Low));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_RGN_Wires_Micro_Board,
                    "Regions",
                    "Micro-segments (smaller than 0.03 mil) in region outlines result in issues during " +
                        "MCAD collaboration.",
                    "- Click the Fix button to automatically perform the cleanup of microsegments " +
                    "(smaller than 0.03 mil) in region outlines.\n\r- You can fix the issues manually by " +
                    "editing the board shape.",
                    WarningLevel.Medium));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_RGN_Wires_Micro_Other,
                    "Regions",
                    "Micro-segments (smaller than 0.03 mil) in region outlines result in issues during " +
                        "MCAD collaboration.",
                    "- Click the Fix button to automatically perform the cleanup of microsegments " +
                    "(smaller than 0.03 mil) in region outlines.\n\r- You can fix the issues manually by " +
                    "editing the region shape.",
                    WarningLevel.Medium));
        }

        categoriesList.Add(
            HealthCheckCategoryDataObject.Create(
               hcm,
               THealthCheckId.eHealthCheckId_RGN_ZeroArea,
               "Regions",
               "Zero area regions may result in incorrect DRC results and fabrication outputs.",
               "- Click the Fix button to delete all zero area regions.\n\r- You can fix the issue manually " +
               "by deleting the zero area regions from the PCB.",
               WarningLevel.Medium));

        if(!is3dBoardRouted)
        {
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_POLY_Invalidated,
                    "Polygons",
                    "Shelved or Modified (but not repoured) polygons may result in incorrect fabrication " +
                        "outputs.",
                    "- Click the Fix button for restoring and repouring polygons.\n\r- You can fix the issue " +
                    "by launching the Restore Shelved Polygons command followed by the Repour All command.",
                    WarningLevel.High));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_POLY_ZeroArea,
                    "Polygons",
                    "Zero area polygons may result in incorrect DRC results and fabrication outputs.",
                    "- Click the Fix button to delete all zero area polygons.\n\r- You can fix the issue by " +
                    "deleting the zero area polygons from the PCB.",
                    WarningLevel.Medium,
                    true));
        }

        if(!is3dBoardRouted)
        {
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_PRM_360DegRotation,
                    "Components",
                    "360-degree rotation for components is not a proper value for pick and place assembly " +
                        "machines, it should be 0 degrees instead.",
                    "- Click the Fix button to set all 360-degree rotation values for components to 0 " +
                    "degrees.\n\r- 360 degree rotation values for components will be set to 0 degrees on " +
                    "the PCB saving.\n\r- You can fix the issue manually by editing the properties of the " +
                    "offending components.",
                    WarningLevel.Low));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_PRM_NotinSignalLayer,
                    "Components",
                    "Placing components on non-signal layers is not recommended since it locks the " +
                        "components on those layers.",
                    "- You can fix the issue by placing offending components from a source library again. " +
                    "For avoiding placing components on non-signal layers, the PCB.Component.AnyLayerPlacement" +
                    " option should be disabled in the Advanced Settings dialog.",
                    WarningLevel.Low));
        }

        // Added whenever the option check passes, whether or not the board is 3D-routed.
        if (PcbHelper.IsOptioncPCBComponentMirroredFootprintSupported())
        {
            categoriesList.Add(
               HealthCheckCategoryDataObject.Create(
                   hcm,
                   THealthCheckId.eHealthCheckId_PRM_MirroredFootprint,
                   "Components",
                   "PCB component footprints mirrored by X and/or Y axes do not match their source library " +
                       "footprints. Fabrication outputs may be incorrect.",
                   "- Click the Fix button to automatically undo mirroring for all offending footprints." +
                     "\n\r- You can fix the issue manually by updating the offending footprints from their source " +
                     "libraries (Tools » Update From PCB Libraries).",
                   WarningLevel.High));
        }

        categoriesList.Add(
            HealthCheckCategoryDataObject.Create(
                hcm,
                THealthCheckId.eHealthCheckId_PRM_ReferencePointOut,
                "Components",
                "Component reference points located outside of the component area may result in incorrect " +
                    "export results and outputs and affect components that belong to a specific board region.",
                "- You can fix the issue by moving the PCB component reference point to a correct location in " +
                "the source library and updating the footprint on the PCB.",
                WarningLevel.Low));
        categoriesList.Add(
            HealthCheckCategoryDataObject.Create(
                hcm,
                THealthCheckId.eHealthCheckId_PRM_DuplicateDesignator,
                "Components",
                "Duplicate component designators may result in incorrect PCB assembling.",
                "- Click the Fix button to run the Re-Annotation tool with the default settings " +
                "automatically.\n\r- You can fix the issue by re-annotating the components on the PCB.",
                WarningLevel.Medium));
        if (!is3dBoardRouted)
        {
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_ALL_Broken_Layer_Stack,
                    "Layers",
                    "Mixed layer indexes in the PCB may result in incorrect fabrication outputs.",
                    "- You can fix the issue by correcting layer order and re-saving the layer stack (note " +
                    "that this may need reviewing the existing Print Outputs configuration).",
                    WarningLevel.Low));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_ALL_Compatability_Layer_Stack,
                    "Layers",
                    "Non-compatible stacks in the source PCB document and the panel result in incorrect " +
                        "fabrication outputs.",
                    "- You can fix the issue manually by loading the stackup of the source PCB to the " +
                    "panel PCB or applying automatic synchronization upon the embedded board array placement.",
                    WarningLevel.High));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_XSIG_Broken,
                    "Signals",
                    "Broken xSignals affect signal length calculation and matching.",
                    "- You can fix the issues by inspecting xSignals in the PCB panel and correcting the " +
                    "broken ones on the PCB.",
                    WarningLevel.Medium));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_XSIG_Unused,
                    "Signals",
                    "Unused xSignals in any Design Rules may result in performance worsening due to extra " +
                        "calculations.",
                    "- Click the Fix button to delete unused xSignals.\n\r- You can fix the issue manually by " +
                    "inspecting unused xSignals in PCB Panel and deleting those you really do not need in " +
                    "the layout.",
                    WarningLevel.Low,
                    true));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_FT_Unused,
                    "Signals",
                    "Unused From-To in any Design Rules may result in performance worsening due to extra " +
                        "calculations.",
                    "- Click the Fix button to delete unused From-To Objects.\n\r- You can fix the issue manually by " +
                    "inspecting unused From-To objects in PCB Panel and deleting those you really do not need in " +
                    "the layout.",
                    WarningLevel.Low,
                    true));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_HOL_SlotSize,
                    "Holes",
                    "The length of slotted holes should be greater than the hole size. Otherwise, fabrication " +
                        "outputs will not be correct.",
                    "- You can fix the issues by setting the slotted hole length to be greater than the hole size.",
                    WarningLevel.Medium));
            categoriesList.Add(
                HealthCheckCategoryDataObject.Create(
                    hcm,
                    THealthCheckId.eHealthCheckId_HOL_MissingViaTypes,
                    "Holes",
                    "Vias used on the PCB must be one of the via types defined in the Layer Stack Manager.",
                    "- You can fix the issue by adding missing via types in the Layer Stack Manager manually or by " +
                    "selecting the ‘Tools » Create Via Types from Used Vias’ command.",
                    WarningLevel.Low));
        }
        categoriesList.Add(
            HealthCheckCategoryDataObject.Create(
                hcm,
                THealthCheckId.eHealthCheckId_RUL_Invalid,
                "Rules",
                "Invalid PCB design rules cause errors and incorrect DRC results.",
                "- You can fix the issues by inspecting rules in the PCB Rules and Constraints Editor dialog and " +
                "addressing the root of issues (duplicated or empty names, invalid queries or attributes, etc.).",
                WarningLevel.Low));
        categoriesList.Add(
            HealthCheckCategoryDataObject.Create(
                hcm,
                THealthCheckId.eHealthCheckId_FNT_Missing,
                "Fonts",
                "Replacement of a missing TrueType font with the substitution font may result in incorrect " +
                    "fabrication outputs.",
                "- To avoid font substitution, you can either install the missing font in your system or " +
                "embed the custom font to the PCB on its creation.",
                WarningLevel.Low));
#pragma warning restore SA1118 // Parameter should not span multiple lines

        // Drops any null that Create returned.
        return categoriesList.Where(category => category != null).ToList();
    }

    /// <summary>
    /// Suppressed while silent is set, so replays and requested runs don't fire the end callback.
    /// </summary>
    private void EndChecking()
    {
        if (!silent)
        {
            onCheckingEnd();
        }
    }

    /// <summary>
    /// With useResultsFromLoading, the manager resends the last results for the id; otherwise it
    /// starts a check with a null second argument. Issues are not collected here; they reach the
    /// categories through OnAddRecord.
    /// </summary>
    private CheckStatus RunCheckCategory(HealthCheckCategoryDataObject category, bool useResultsFromLoading = false)
    {
        var hcm = GetHealthCheckManagerForCurrentBoard();

        if (hcm == null)
        {
            return CheckStatus.Error;
        }

        if (useResultsFromLoading)
        {
            hcm.ResendLastResults(category.Description.Id);
        }
        else
        {
            hcm.CheckObjects(category.Description.Id, null);
        }

        return CheckStatus.Done;
    }

    private bool IsBoardAlive(IPCB_Board value)
    {
        // A zero native object address counts the same as null, so a board whose native object is
        // gone is never used.
        if (value == null || value.I_ObjectAddress() == IntPtr.Zero)
        {
            return false;
        }

        return true;
    }

    private IPCB_HealthCheckManager GetHealthCheckManagerForCurrentBoard()
    {
        if (!IsBoardAlive(board))
        {
            return null;
        }

        // Returns null for boards that don't implement IPCB_BoardEx2.
        return (board as IPCB_BoardEx2)?.GetHealthCheckManager();
    }
    #endregion

    #region IPCB_HealthCheckManagerObserver

    /// <summary>
    /// Ignores records whose id has no category, such as checks left out for 3D-routed boards.
    /// Otherwise the matching category turns the record into issues on this board.
    /// </summary>
    public void OnAddRecord(IPCB_HealthCheckRecord argHealthCheckRecord)
    {
        var key = argHealthCheckRecord.GetCheckId();

        if (!categories.Keys.Contains(key))
            return;

        categories[argHealthCheckRecord.GetCheckId()].AddIssues(argHealthCheckRecord, board);
    }

    /// <summary>
    /// Unlike OnDone, this discards the issues gathered so far, so a cancelled run leaves the
    /// category empty.
    /// </summary>
    public void OnCancelled(THealthCheckId argHealthCheckId)
    {
        if (!categories.Keys.Contains(argHealthCheckId))
            return;

        ClearIssuesForCategory(argHealthCheckId);
        // List.Remove drops a single occurrence. An id never started removes nothing, yet the end
        // callback still fires if the list is already empty.
        checksInProgress.Remove(argHealthCheckId);

        if (checksInProgress.Count == 0)
        {
            EndChecking();
        }
    }

    /// <summary>
    /// Keeps the issues collected during the run. Example: OnStart(A), OnStart(B), OnDone(A) leaves
    /// one entry and fires nothing; OnDone(B) empties the list and fires the end callback.
    /// </summary>
    public void OnDone(THealthCheckId argHealthCheckId)
    {
        if (!categories.Keys.Contains(argHealthCheckId))
            return;

        checksInProgress.Remove(argHealthCheckId);

        if (checksInProgress.Count == 0)
        {
            EndChecking();
        }
    }

    /// <summary>
    /// Progress counts are ignored.
    /// </summary>
    public void OnReportProgress(THealthCheckId argHealthCheckId, int argCurrentCount, int argTotalCount) { }

    /// <summary>
    /// Ignores ids with no category, so excluded checks neither start the callbacks nor enter the
    /// in-progress list.
    /// </summary>
    public void OnStart(THealthCheckId argHealthCheckId)
    {
        if (!categories.Keys.Contains(argHealthCheckId))
            return;

        // StartChecking runs before the id is added, so the start callback fires only on the step
        // from empty to one entry.
        if (checksInProgress.Count == 0)
        {
            StartChecking();
        }

        checksInProgress.Add(argHealthCheckId);
        // Clears old results so the records that arrive for this run aren't mixed with those of a
        // previous one.
        ClearIssuesForCategory(argHealthCheckId);
    }

    private void StartChecking()
    {
        if (!silent)
        {
            onCheckingStart?.Invoke();
        }
    }

    #endregion
}
