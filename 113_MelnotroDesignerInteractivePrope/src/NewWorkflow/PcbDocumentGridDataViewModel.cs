/*
 * Provides the grid, guide and snapping lists for a PCB document's property view. The constructor
 * takes the board, its cursor snap options and its grid manager once, then fills SnappingObjects
 * from one of three fixed entity lists. UpdateGridPlacements and UpdateGuidePlacements read the
 * current placement grids or guides from that grid manager. They rebuild the matching collection
 * only when the count or any item reference differs; otherwise they let the existing view models
 * update themselves. A rebuild also clears the matching selection collection, because its old view
 * models are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGridManager;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardGuideManager;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardObjectsForSnapping;
using PCBInterfaces;
using RT_PCB;
using GraphicalInterface;

// ReSharper disable once CheckNamespace
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow;

internal class PcbDocumentGridDataViewModel : NotifyPropertyChangedBase
{
    /// <summary>
    /// Snapping entities for library documents. This is the only list with AvailablePrimitives and
    /// PreviousPrimitiveLocation.
    /// </summary>
    private static readonly TSnappingEntity[] PcbLibrarySnappingEntities =
    {
        TSnappingEntity.Grid,
        TSnappingEntity.Guides,
        TSnappingEntity.ReferencePoint,
        TSnappingEntity.AvailablePrimitives,
        TSnappingEntity.PreviousPrimitiveLocation
    };

    /// <summary>
    /// Snapping entities used in board planning view when advanced rigid-flex is on. It adds
    /// ElectricalObjectCenters and leaves out PolygonEdges.
    /// </summary>
    private static readonly TSnappingEntity[] PcbRfSnappingEntities =
    {
        TSnappingEntity.Grid,
        TSnappingEntity.Guides,
        TSnappingEntity.Objects,
        TSnappingEntity.ElectricalObjectCenters,
        TSnappingEntity.ElectricalObjectHotSpots,
        TSnappingEntity.ReferencePoint
    };

    /// <summary>
    /// Default snapping entities for boards that are neither libraries nor in board planning with
    /// advanced rigid-flex.
    /// </summary>
    private static readonly TSnappingEntity[] PcbRegularSnappingEntities =
    {
        TSnappingEntity.Grid,
        TSnappingEntity.Guides,
        TSnappingEntity.Objects,
        TSnappingEntity.ElectricalObjectHotSpots,
        TSnappingEntity.PolygonEdges,
        TSnappingEntity.ReferencePoint
    };

    private readonly LengthValueConverter lengthFormatter;
    private readonly IPCB_Board2 board;
    private readonly IPCB_CursorSnapOptions cursorSnapOptions;
    private readonly IPCB_GridManager gridManager;
    
    public ObservableCollectionEx<SnappingObjectViewModel> SnappingObjects { get; } = [];

    public ObservableCollectionEx<GridPlacementViewModel> GridPlacements { get; } = [];
    public ObservableCollectionEx<GridPlacementViewModel> SelectedGridPlacements { get; } = [];

    public ObservableCollectionEx<GuidePlacementViewModel> GuidePlacements { get; } = [];
    public ObservableCollectionEx<GuidePlacementViewModel> SelectedGuidePlacements { get; } = [];

    /// <summary>
    /// The board, snap options and grid manager are fixed here. Later update calls read from this
    /// same grid manager regardless of the document object passed to them.
    /// </summary>
    public PcbDocumentGridDataViewModel(PcbBaseDocumentDataObject documentDataObject, LengthValueConverter lengthFormatter)
    {
        this.lengthFormatter = lengthFormatter;

        board = documentDataObject.CurrentBoard;
        cursorSnapOptions = board.GetState_CursorSnapOptions();
        gridManager = board.GetState_GridManager();

        SetupSnappingObjects();
    }

    public void UpdateGridPlacements(PcbBaseDocumentDataObject documentDataObject)
    {
        var iterator = gridManager.CreatePlacementGridIterator();
        // Static and dynamic guides are filtered out so only placement grids are collected. The
        // loop reads until the iterator returns null.
        iterator.SetFilter_IncludeStaticGuides(false);
        iterator.SetFilter_IncludeDynamicGuides(false);

        var grids = new List<IPCB_PlacementGrid>();
        for (var grid = iterator.First(); grid is not null; grid = iterator.Next())
        {
            grids.Add(grid);
        }

        // Example: three view models over grids A, B, C with new grids A, B, C means an in-place
        // update. New grids A, C (count 2) or A, C, B (reference mismatch at index 1) cause a full
        // rebuild.
        if (NeedFullUpdateGridPlacements(grids))
        {
            SelectedGridPlacements.Clear();
            GridPlacements.ReplaceAllSuppressChangeEvents(grids.Select(g => new GridPlacementViewModel(documentDataObject, g, gridManager)));
        }
        else
        {
            foreach (var gridPlacementViewModel in GridPlacements)
            {
                gridPlacementViewModel.Update(documentDataObject);
            }
        }
    }

    public void UpdateGuidePlacements(PcbBaseDocumentDataObject documentDataObject)
    {
        var iterator = gridManager.CreateRealPlacementGuideIterator();
        // Grids and dynamic guides are excluded, leaving only real placement guides.
        iterator.SetFilter_IncludeGrids(false);
        iterator.SetFilter_IncludeDynamicGuides(false);

        var guides = new List<IPCB_RealPlacementGuide>();
        for (var guide = iterator.First(); guide is not null; guide = iterator.Next())
        {
            guides.Add(guide);
        }

        if (NeedFullUpdateGuidePlacements(guides))
        {
            SelectedGuidePlacements.Clear();
            // Line guides and snap-point guides use different constructor overloads. Any other
            // guide type throws NotSupportedException while the sequence is being consumed.
            GuidePlacements.ReplaceAllSuppressChangeEvents(
                guides.Select(
                    guide => guide switch
                    {
                        IPCB_PlacementGuideLine lineGuide => new GuidePlacementViewModel(documentDataObject, lineGuide, gridManager, lengthFormatter),
                        IPCB_PlacementGuideSnapPoint snapPointGuide => new GuidePlacementViewModel(documentDataObject, snapPointGuide, gridManager, lengthFormatter),
                        _ => throw new NotSupportedException("unsupported guide type")
                    }));
        }
        else
        {
            foreach (var guidePlacementViewModel in GuidePlacements)
            {
                guidePlacementViewModel.Update(documentDataObject);
            }
        }
    }

    /// <summary>
    /// This runs only from the constructor, so the chosen snapping list does not change later for
    /// the same view model.
    /// </summary>
    private void SetupSnappingObjects()
    {
        if (board.GetState_IsLibrary())
        {
            SnappingObjects.ReplaceAllSuppressChangeEvents(PcbLibrarySnappingEntities.Select(e => new SnappingObjectViewModel(e, cursorSnapOptions)));
        }
        else if (GetIsBoardPlaningModeAndRf20Enabled())
        {
            SnappingObjects.ReplaceAllSuppressChangeEvents(PcbRfSnappingEntities.Select(e => new SnappingObjectViewModel(e, cursorSnapOptions)));
        }
        else
        {
            SnappingObjects.ReplaceAllSuppressChangeEvents(PcbRegularSnappingEntities.Select(e => new SnappingObjectViewModel(e, cursorSnapOptions)));
        }
    }

    /// <summary>
    /// The check uses the client's current view, not this board. It is false when that view is not
    /// a PCB graphical view.
    /// </summary>
    private bool GetIsBoardPlaningModeAndRf20Enabled()
    {
        var isBoardPlannerAndRf2 = false;
        if (DXP.GlobalVars.Client.GetCurrentView() is IPCB_GraphicalView view)
        {
            isBoardPlannerAndRf2 = IsRigidFlex2() && view.GetState_ViewMode() == TPCBViewMode.ePCBVM_BoardPlanning;
        }

        return isBoardPlannerAndRf2;
    }

    /// <summary>
    /// Requires the board to implement IPCB_BoardEx2 and report advanced rigid-flex. Otherwise it
    /// returns false.
    /// </summary>
    private bool IsRigidFlex2()
        => board is IPCB_BoardEx2 boardEx2 && boardEx2.GetState_RigidFlexAdvanced();

    private bool NeedFullUpdateGridPlacements(List<IPCB_PlacementGrid> newGrids)
    {
        if (GridPlacements.Count != newGrids.Count)
        {
            return true;
        }

        for (var i = 0; i < newGrids.Count; i++)
        {
            // Compares by reference, so a grid that is equal in value but is a new object still
            // triggers a rebuild.
            if (!ReferenceEquals(newGrids[i], GridPlacements[i].PlacementGrid))
            {
                return true;
            }
        }

        return false;
    }

    private bool NeedFullUpdateGuidePlacements(List<IPCB_RealPlacementGuide> newGuides)
    {
        if (GuidePlacements.Count != newGuides.Count)
        {
            return true;
        }

        for (var i = 0; i < newGuides.Count; i++)
        {
            // Same reference check as for grids, applied to each GuidePlacementViewModel's
            // PlacementGuide in order.
            if (!ReferenceEquals(newGuides[i], GuidePlacements[i].PlacementGuide))
            {
                return true;
            }
        }

        return false;
    }
}
