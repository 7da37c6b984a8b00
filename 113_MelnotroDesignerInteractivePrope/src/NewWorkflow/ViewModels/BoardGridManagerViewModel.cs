/*
 * Backs the grid manager panel of a PCB document. It lists the document's grids, adds Cartesian or
 * polar grids, reorders priorities, opens a grid editor and deletes grids after a confirm step.
 * The grid list and the current selection live in the shared PcbDocumentGridDataViewModel, which
 * the constructor and Update refill from the first data object; this class only changes them. Grid
 * edits go through the grid manager taken from the first object inside InvokeDomainMethod. After
 * each edit, every placement re-raises Priority. ReleaseDataObjects drops the grid manager, after
 * which the priority commands report that they cannot run.
 */
#nullable disable
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGridManager;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using RT_PCB;

using Resources = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources;

/// <summary>
/// The <see cref="IPropertyViewModelBase"/> for the document grid manager.
/// </summary>
internal class BoardGridManagerViewModel : PropertyViewModelBase<PcbBaseDocumentDataObject>, IStorageSettingsSource
{
    private readonly IAnalyticsService analyticsService;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;
    private readonly ISettingsService settingsService;
    /// <summary>
    /// Type name of the first data object. GetStorageSettings hands it out together with the
    /// settings service.
    /// </summary>
    private readonly string dataObjectTypeName;

    /// <summary>
    /// Taken once, in the constructor, from the first document. Update does not fetch it again, and
    /// ReleaseDataObjects sets it to null.
    /// </summary>
    private IPCB_GridManager gridManager;
    /// <summary>
    /// When true, GetSearchableStrings yields the delete question with Yes and No; when false, it
    /// yields Add and Properties instead.
    /// </summary>
    private bool isShowConfirmDelete;

    public BoardGridManagerViewModel(IReadOnlyList<PcbBaseDocumentDataObject> dataObjects, IAnalyticsService analyticsService, ISettingsService settingsService, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.analyticsService = analyticsService;
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.settingsService = settingsService;
        dataObjectTypeName = FirstObjectUnchecked.GetType().Name;
        gridManager = FirstObjectUnchecked.GetPcbGridManager();

        IncrementGridPriorityCommand = new SimpleCommand(OnIncrementGridPriority, CanExecuteIncrementGridPriority);
        DecrementGridPriorityCommand = new SimpleCommand(OnDecrementGridPriority, CanExecuteDecrementGridPriority);
        AddCartesianGridCommand = new SimpleCommand(OnAddCartesianGrid);
        AddPolarGridCommand = new SimpleCommand(OnAddPolarGrid);
        ShowGridEditorCommand = new SimpleCommand(OnShowGridEditor, CanExecuteShowGridEditor);
        RequestDeleteGridCommand = new SimpleCommand(OnRequestDeleteGrid, CanDeleteSelectedGrids);
        ConfirmDeleteGridCommand = new SimpleCommand(OnConfirmDeleteGrid, CanDeleteSelectedGrids);
        CancelDeleteGridCommand = new SimpleCommand(OnCancelDeleteGrid);

        // Fills the shared placement list before anything binds to it. Update repeats this call.
        propertiesSharedData.PcbDocumentGridDataViewModel.UpdateGridPlacements(FirstObjectUnchecked);
    }

    public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
    {
        settingsServiceOut = settingsService;
        dataObjectTypeNameOut = dataObjectTypeName;
    }

    public override void Update()
    {
        propertiesSharedData.PcbDocumentGridDataViewModel.UpdateGridPlacements(FirstObjectUnchecked);
        // An empty property name tells listeners that every property may have changed.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Priority;
        yield return Resources.Name;
        yield return Resources.Color;
        yield return Resources.Origin;

        // Only a non-library board adds the component column text. The same IsBoardData test picks
        // the header returned by GridManagerEnabledColumnHeader.
        if (IsBoardData)
        {
            yield return Resources.ComponentShorten;
        }

        yield return GridManagerEnabledColumnHeader;

        // Each grid's name and priority number are yielded, so search results follow the current
        // list contents.
        foreach (var gridPlacement in GridPlacements)
        {
            yield return gridPlacement.Name;
            yield return gridPlacement.Priority.ToString();
        }

        if (IsShowConfirmDelete)
        {
            yield return Resources.DeleteSelectedItemsQuestion;
            yield return Resources.Yes;
            yield return Resources.No;
        }
        else
        {
            yield return Resources.Add;
            yield return Resources.Properties;
        }
    }

    public override string PropAutomationId => "BoardGridManager";
    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
        gridManager = null;
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public ObservableCollectionEx<GridPlacementViewModel> GridPlacements => propertiesSharedData.PcbDocumentGridDataViewModel.GridPlacements;

    public ObservableCollectionEx<GridPlacementViewModel> SelectedGridPlacements => propertiesSharedData.PcbDocumentGridDataViewModel.SelectedGridPlacements;

    /// <summary>
    /// A library board does not count as board data here, which changes both the column header and
    /// the search strings.
    /// </summary>
    public bool IsBoardData => FirstObjectUnchecked is PcbBoardDataObject && FirstObjectUnchecked.IsLibrary == false;

    public string GridManagerEnabledColumnHeader => IsBoardData ? Resources.NonComponentShort : Resources.Enabled;

    public bool IsShowConfirmDelete
    {
        get => isShowConfirmDelete;
        private set => Set(ref isShowConfirmDelete, value);
    }

    public ICommand IncrementGridPriorityCommand { get; }
    public ICommand DecrementGridPriorityCommand { get; }
    public ICommand AddCartesianGridCommand { get; }
    public ICommand AddPolarGridCommand { get; }
    public ICommand ShowGridEditorCommand { get; }
    public ICommand RequestDeleteGridCommand { get; }
    public ICommand ConfirmDeleteGridCommand { get; }
    public ICommand CancelDeleteGridCommand { get; }

    private bool CanExecuteDecrementGridPriority()
    {
        // Only the first selected placement is checked, so the command can be enabled while other
        // selected grids cannot move.
        if (gridManager == null || !SelectedGridPlacements.Any())
        {
            return false;
        }

        return gridManager.CanDecrementGridPriority(SelectedGridPlacements[0].PlacementGrid);
    }

    private bool CanExecuteIncrementGridPriority()
    {
        if (gridManager == null || !SelectedGridPlacements.Any())
        {
            return false;
        }

        return gridManager.CanIncrementGridPriority(SelectedGridPlacements[0].PlacementGrid);
    }

    private void OnDecrementGridPriority()
    {
        if (!SelectedGridPlacements.Any())
        {
            return;
        }

        // All data objects are passed to the strategy, but the lambda ignores its argument and
        // acts through the first document's grid manager.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
        {
            FirstObjectUnchecked.InvokeDomainMethod(() =>
            {
                // Sorted by descending Priority into an array before any grid moves, so the loop
                // order stays fixed while the calls change priorities.
                var gridsToReorder = SelectedGridPlacements.OrderByDescending(grid => grid.Priority).ToArray();

                foreach (var viewItem in gridsToReorder)
                {
                    gridManager.DecrementGridPriority(viewItem.PlacementGrid);
                }
            });
        }, PropertyId, nameof(DecrementGridPriorityCommand));

        UpdatePrioritiesView();
    }

    private void OnIncrementGridPriority()
    {
        if (!SelectedGridPlacements.Any())
        {
            return;
        }

        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
        {
            FirstObjectUnchecked.InvokeDomainMethod(() =>
            {
                // Ascending order, the opposite of the decrement path, captured before the
                // priorities start changing.
                var gridsToReorder = SelectedGridPlacements.OrderBy(grid => grid.Priority).ToArray();

                foreach (var viewItem in gridsToReorder)
                {
                    gridManager.IncrementGridPriority(viewItem.PlacementGrid);
                    // Each moved grid raises Priority here, and UpdatePrioritiesView raises it
                    // again for every placement once the update finishes.
                    viewItem.RaisePropertyChanged(nameof(GridPlacementViewModel.Priority));
                }
            });
        }, PropertyId, nameof(IncrementGridPriorityCommand));

        UpdatePrioritiesView();
    }

    /// <summary>
    /// Raises Priority on every placement, not just the touched ones, because every add, delete and
    /// reorder ends by calling this.
    /// </summary>
    private void UpdatePrioritiesView()
    {
        foreach (var placement in GridPlacements)
        {
            placement.RaisePropertyChanged(nameof(GridPlacementViewModel.Priority));
        }
    }

    private void OnAddCartesianGrid()
    {
        // The analytics scope named after the command is disposed only after the grid is created,
        // listed and the priorities refreshed.
        using (_ = new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope, nameof(AddCartesianGridCommand)))
        {
            var newCartesianGrid = CreateCartesianGrid();
            // The new grid is appended to the shared list directly instead of the list being
            // refilled from the document.
            GridPlacements.Add(new GridPlacementViewModel(FirstObjectUnchecked, newCartesianGrid, gridManager));

            UpdatePrioritiesView();
        }
    }

    private void OnAddPolarGrid()
    {
        using (_ = new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope, nameof(AddPolarGridCommand)))
        {
            var newPolarGrid = CreatePolarGrid();
            GridPlacements.Add(new GridPlacementViewModel(FirstObjectUnchecked, newPolarGrid, gridManager));

            UpdatePrioritiesView();
        }
    }

    private IPCB_CartesianGrid CreateCartesianGrid()
    {
        IPCB_CartesianGrid newGrid = null;
        FirstObjectUnchecked.InvokeDomainMethod(() =>
        {
            // The grid is added, priorities are resolved and the state id is advanced in one
            // domain call. The new grid leaves the lambda through the captured local.
            newGrid = gridManager.AddCartesianGrid();
            gridManager.ResolveGridPriorities();
            gridManager.NextStateID();
        });
        return newGrid;
    }

    private IPCB_PolarGrid CreatePolarGrid()
    {
        IPCB_PolarGrid newGrid = null;
        FirstObjectUnchecked.InvokeDomainMethod(() =>
        {
            // Same sequence as the Cartesian path: add, resolve priorities, then advance the state
            // id.
            newGrid = gridManager.AddPolarGrid();
            gridManager.ResolveGridPriorities();
            gridManager.NextStateID();
        });
        return newGrid;
    }

    private bool CanExecuteShowGridEditor()
    {
        return SelectedGridPlacements.Any();
    }

    private void OnShowGridEditor()
    {
        if (!SelectedGridPlacements.Any())
        {
            return;
        }

        var placementGridViewModel = SelectedGridPlacements.First();

        // Requires the first data object to be a PcbPrimitiveDataObject whose CurrentBoard is an
        // IPCB_Board, or the casts throw. Only the first selected grid is edited.
        gridManager.RunGridEditor((IPCB_Board)((PcbPrimitiveDataObject)FirstObjectUnchecked).CurrentBoard, placementGridViewModel.PlacementGrid);
        // An empty name refreshes every bound property of the edited placement once RunGridEditor
        // returns.
        placementGridViewModel.RaisePropertyChanged(string.Empty);
    }

    private bool CanDeleteSelectedGrids()
    {
        // Default grids cannot be deleted. Both delete commands are enabled while at least one
        // selected grid is not a default grid.
        return SelectedGridPlacements.Any(grid => !grid.IsDefault);
    }

    private void OnRequestDeleteGrid()
    {
        IsShowConfirmDelete = true;
    }

    private void OnCancelDeleteGrid()
    {
        IsShowConfirmDelete = false;
    }

    private void OnConfirmDeleteGrid()
    {
        // Checked again on execution. If only default grids are selected, nothing happens and the
        // prompt stays open.
        if (!CanDeleteSelectedGrids())
        {
            return;
        }

        using (_ = new MeasureAnalyticsScope(analyticsService, propertiesSharedData.CurrentScope, "DeleteGridItemCommand"))
        {
            // The removals happen inside the list's suppress-change-events block, which ends
            // before the prompt closes and the priorities are refreshed.
            using (GridPlacements.DeclareSuppressChangeEventsBlock())
            {
                // Each non-default selected grid is removed from the view list and then deleted
                // from the document, with priorities resolved after each deletion. Default grids
                // stay listed.
                foreach (var gridPlacement in SelectedGridPlacements.Where(grid => grid.IsDefault == false))
                {
                    GridPlacements.Remove(gridPlacement);

                    FirstObjectUnchecked.InvokeDomainMethod(() =>
                    {
                        gridManager.DeleteGrid(gridPlacement.PlacementGrid);
                        gridManager.ResolveGridPriorities();
                        gridManager.NextStateID();
                    });
                }

                // The selection is emptied even of default grids left in place, so
                // CanDeleteSelectedGrids returns false afterwards.
                SelectedGridPlacements.Clear();
            }

            IsShowConfirmDelete = false;
            UpdatePrioritiesView();
        }
    }
}
