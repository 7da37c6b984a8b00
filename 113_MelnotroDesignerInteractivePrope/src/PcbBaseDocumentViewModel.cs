/*
 * Backs the board-level property page of a PCB document. It exposes the document's placement grids
 * and placement guides as bindable lists, and commands that add, place, delete and reprioritize
 * them. It also proxies the DisplayUnit and RouteToolPathLayer properties to the underlying data
 * objects. The grid manager is cached from the first data object whenever the data objects change,
 * and every grid and guide command goes through it. Each command object is created on first read
 * and then reused. Most command handlers measure their own duration with StartRecordTime and
 * StopRecordTime, stopping the timer in a finally block so it is recorded even when the work
 * throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.BoardParameters;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public abstract class PcbBaseDocumentViewModel : PcbPrimitiveViewModel
    {
        /// <summary>
        /// The same collection instance is always handed out by GridPlacements. It is cleared and
        /// refilled in place, so bindings keep one reference while the contents change.
        /// </summary>
        private readonly ObservableCollectionEx<PcbPlacementGridWrapper> gridPlacements;
        private readonly ObservableCollectionEx<PcbRealPlacementGuideWrapper> guidePlacements;
        /// <summary>
        /// Assigned in OnDataObjectsChanged and null when there are no data objects. The add and
        /// place commands call it with ?. and so do nothing in that case.
        /// </summary>
        private PcbGridManagerWrapper? gridManager;
        private ICommand? addSnapPointCommand;
        private ICommand? addPlus45DegreeGuideCommand;
        private ICommand? addMinus45DegreeGuideCommand;
        private ICommand? addVerticalGuideCommand;
        private ICommand? addHorizontalGuideCommand;
        private ICommand? placeSnapPointCommand;
        private ICommand? placePlus45DegreeGuideCommand;
        private ICommand? placeMinus45DegreeGuideCommand;
        private ICommand? placeVerticalGuideCommand;
        private ICommand? placeHorizontalGuideCommand;
        private ICommand? choosePointGraphicallyCommand;
        private ICommand? deleteGuideItemCommand;
        private NewWorkflow.ViewModels.BoardParameters.BoardParametersViewModel? boardParametersViewModel;
        private ICommand? addCartesianGridCommand;
        private ICommand? addPolarGridCommand;
        private ICommand? deleteGridItemCommand;
        private ICommand? showGridEditorCommand;
        private ICommand? incrementGridPriorityCommand;
        private ICommand? decrementGridPriorityCommand;
        /// <summary>
        /// Reentrancy guards for the DisplayUnit and RouteToolPathLayer setters. While a guard is
        /// true, a second assignment made during the first one's SetX call is ignored.
        /// </summary>
        private bool supressDisplayUnit = false;
        private bool supressRouteToolPathLayer = false;

        protected PcbBaseDocumentViewModel(INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
            gridPlacements = new ObservableCollectionEx<PcbPlacementGridWrapper>();
            SelectedGridPlacements = new ObservableCollection<PcbPlacementGridWrapper>();

            guidePlacements = new ObservableCollectionEx<PcbRealPlacementGuideWrapper>();
            SelectedGuidePlacements = new ObservableCollection<PcbRealPlacementGuideWrapper>();
        }

        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();

            // Only the first data object's grid manager is used, even when several data objects
            // are assigned.
            gridManager = DataObjects?.FirstOrDefault()?.GridManager;
        }

        [ViewGeneratorIgnore]
        public override int ObjectCount => 0;

        /// <summary>
        /// Every read rebuilds the list from the current data object before returning the cached
        /// collection.
        /// </summary>
        public ObservableCollectionEx<PcbRealPlacementGuideWrapper> GuidePlacements => GetGuidePlacements();
        public ObservableCollection<PcbRealPlacementGuideWrapper> SelectedGuidePlacements { get; }

        public ICommand AddSnapPointCommand
        {
            get
            {
                // The lambda passes the manager call to AddItemGuide, so the new guide is timed
                // and appended to the cached list. With no grid manager, the ?. makes the call
                // return null.
                return addSnapPointCommand ??= new RelayCommand<object>(p => AddItemGuide(() => gridManager?.AddSnapPoint()));
            }
        }

        public ICommand AddPlus45DegreeGuideCommand
        {
            get
            {
                return addPlus45DegreeGuideCommand ??= new RelayCommand<object>(p => AddItemGuide(() => gridManager?.AddPlus45DegreeGuide()));
            }
        }

        public ICommand AddMinus45DegreeGuideCommand
        {
            get
            {
                return addMinus45DegreeGuideCommand ??= new RelayCommand<object>(p => AddItemGuide(() => gridManager?.AddMinus45DegreeGuide()));
            }
        }

        public ICommand AddVerticalGuideCommand
        {
            get
            {
                return addVerticalGuideCommand ??= new RelayCommand<object>(p => AddItemGuide(() => gridManager?.AddVerticalGuide()));
            }
        }

        public ICommand AddHorizontalGuideCommand
        {
            get
            {
                return addHorizontalGuideCommand ??= new RelayCommand<object>(p => AddItemGuide(() => gridManager?.AddHorizontalGuide()));
            }
        }

        public ICommand PlaceSnapPointCommand
        {
            get
            {
                return placeSnapPointCommand ??= new RelayCommand<object>(PlaceSnapPoint);
            }
        }

        /// <summary>
        /// Unlike the add commands, placing does not touch guidePlacements. The list only reflects
        /// the placed guide when GuidePlacements is next read and rebuilt.
        /// </summary>
        private void PlaceSnapPoint(object parameter)
        {
            var stopwatch = StartRecordTime();
            try
            {
                gridManager?.PlaceSnapPoint();
            }
            finally
            {
                StopRecordTime(stopwatch, "PlaceSnapPointCommand");
            }
        }

        public ICommand PlacePlus45DegreeGuideCommand
        {
            get
            {
                return placePlus45DegreeGuideCommand ??= new RelayCommand<object>(PlacePlus45DegreeGuide);
            }
        }

        private void PlacePlus45DegreeGuide(object parameter)
        {
            var stopwatch = StartRecordTime();
            try
            {
                gridManager?.PlacePlus45DegreeGuide();
            }
            finally
            {
                StopRecordTime(stopwatch, "PlacePlus45DegreeGuideCommand");
            }
        }

        public ICommand PlaceMinus45DegreeGuideCommand
        {
            get
            {
                return placeMinus45DegreeGuideCommand ??= new RelayCommand<object>(PlaceMinus45DegreeGuide);
            }
        }

        private void PlaceMinus45DegreeGuide(object parameter)
        {
            var stopwatch = StartRecordTime();
            try
            {
                gridManager?.PlaceMinus45DegreeGuide();
            }
            finally
            {
                StopRecordTime(stopwatch, "PlaceMinus45DegreeGuideCommand");
            }
        }

        public ICommand PlaceVerticalGuideCommand
        {
            get
            {
                return placeVerticalGuideCommand ??= new RelayCommand<object>(PlaceVerticalGuide);
            }
        }

        private void PlaceVerticalGuide(object parameter)
        {
            var stopwatch = StartRecordTime();
            try
            {
                gridManager?.PlaceVerticalGuide();
            }
            finally
            {
                StopRecordTime(stopwatch, "PlaceVerticalGuideCommand");
            }
        }

        public ICommand PlaceHorizontalGuideCommand
        {
            get
            {
                return placeHorizontalGuideCommand ??= new RelayCommand<object>(PlaceHorizontalGuide);
            }
        }

        private void PlaceHorizontalGuide(object parameter)
        {
            var stopwatch = StartRecordTime();
            try
            {
                gridManager?.PlaceHorizontalGuide();
            }
            finally
            {
                StopRecordTime(stopwatch, "PlaceHorizontalGuideCommand");
            }
        }

        public ICommand ChoosePointGraphicallyCommand
        {
            get
            {
                return choosePointGraphicallyCommand ??= new RelayCommand<ButtonInfo>(ChoosePointGraphically);
            }
        }

        private void ChoosePointGraphically(ButtonInfo buttonInfo)
        {
            // A null ButtonInfo yields no view, which ends the method early. Otherwise the
            // DevExpress grid view that hosts the button is looked up.
            var activeView = buttonInfo == null ? null : DataControlBase.GetActiveView(buttonInfo);
            // Only the first selected guide takes part, however many are selected.
            var guideToChoosePoint = SelectedGuidePlacements.FirstOrDefault();
            if (activeView == null || guideToChoosePoint == null)
            {
                return;
            }

            // EndUpdate sits in finally, so the update bracket is closed even if choosing the
            // point throws.
            BeginUpdate();
            try
            {
                if (guideToChoosePoint.ChoosePointGraphically())
                {
                    // Runs only when the guide reports that a point was chosen. The row edit in
                    // progress is cancelled and the editor is reopened.
                    activeView.CancelRowEdit();
                    activeView.ShowEditor();
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// All five add-guide commands share this method and record time under the single name
        /// AddItemGuideCommand. The result is appended directly instead of rebuilding the list from
        /// the manager.
        /// </summary>
        private void AddItemGuide(Func<PcbRealPlacementGuideWrapper?> addFunc)
        {
            var stopwatch = StartRecordTime();
            try
            {
                var guide = addFunc.Invoke();
                guidePlacements.Add(guide);
            }
            finally
            {
                StopRecordTime(stopwatch, "AddItemGuideCommand");
            }
        }

        public ICommand DeleteGuideItemCommand
        {
            get
            {
                // Enabled only while at least one guide is selected.
                return deleteGuideItemCommand ??= new RelayCommand<object>(DeleteGuideItem, p => CanDeleteGuideItem());
            }
        }

        private void DeleteGuideItem(object arg)
        {
            // Any argument that is not an enumerable of objects is ignored. Inside the enumerable,
            // only SelectedGridItem entries are acted on.
            if (arg is IEnumerable<object> items)
            {
                var stopwatch = StartRecordTime();
                try
                {
                    using (guidePlacements.DeclareSuppressChangeEventsBlock())
                    {
                        foreach (object item in items)
                        {
                            if (item is SelectedGridItem selectedGridItem)
                            {
                                var existingItem = (PcbRealPlacementGuideWrapper) selectedGridItem.Item;
                                guidePlacements.Remove(existingItem!);
                                // Each guide is removed both from the bound list and from the grid
                                // manager, one item at a time.
                                gridManager!.DeleteGuide(existingItem);
                            }
                        }

                        // The whole selection is cleared after the loop, because the removed
                        // guides cannot stay selected.
                        SelectedGuidePlacements.Clear();
                    }
                }
                finally
                {
                    StopRecordTime(stopwatch, "DeleteGuideItemCommand");

                }
            }
        }

        private bool CanDeleteGuideItem()
        {
            return SelectedGuidePlacements.Any();
        }

        /// <summary>
        /// Reading GridPlacements always resynchronizes with the first data object, so the list
        /// cannot drift from the manager between reads.
        /// </summary>
        private ObservableCollectionEx<PcbPlacementGridWrapper> GetGridPlacements()
        {
            UpdateGridPlacements(DataObjects?.FirstOrDefault());
            return gridPlacements;
        }

        private ObservableCollectionEx<PcbRealPlacementGuideWrapper> GetGuidePlacements()
        {
            UpdateGuidePlacements(DataObjects?.FirstOrDefault());
            return guidePlacements;
        }

        private void UpdateGridPlacements(PcbBaseDocumentDataObject? dataObject)
        {
            using (gridPlacements.DeclareSuppressChangeEventsBlock())
            {
                // Clearing comes before the null check. With no data object, both the list and the
                // selection end up empty.
                gridPlacements.Clear();

                if (dataObject == null)
                {
                    SelectedGridPlacements.Clear();
                    return;
                }

                foreach (var gridPlacement in dataObject.GridManager!.GetPlacementGrids())
                {
                    gridPlacements.Add(gridPlacement);
                }

                // Drops selected grids that are no longer in the rebuilt list. The i-- after
                // RemoveAt is needed because the next item shifts down into the freed index.
                // Example: selection [A, B, C] with B gone: at i = 1 B is removed and i becomes 0,
                // the loop's ++ brings it back to 1, which now holds C.
                for (int i = 0; i < SelectedGridPlacements.Count; i++)
                {
                    if (!gridPlacements.Contains(SelectedGridPlacements.ElementAt(i)))
                    {
                        SelectedGridPlacements.RemoveAt(i--);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds guides the same way grids are rebuilt. When a data object is present, the guide
        /// selection is left as it is, with no pruning step.
        /// </summary>
        private void UpdateGuidePlacements(PcbBaseDocumentDataObject? dataObject)
        {
            using (guidePlacements.DeclareSuppressChangeEventsBlock())
            {
                guidePlacements.Clear();

                if (dataObject == null)
                {
                    SelectedGuidePlacements.Clear();
                    return;
                }

                foreach (var gridRealPlacementGuide in dataObject.GridManager!.GetRealPlacementGuides())
                {
                    guidePlacements.Add(gridRealPlacementGuide);
                }
            }
        }

        /// <summary>
        /// After the base reload, each data object's snap options and selection filter raise
        /// property-change notifications. The board parameters are then reloaded against the first
        /// data object.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();

            if (DataObjects is not null)
            {
                foreach (PcbBaseDocumentDataObject dataObject in DataObjects)
                {
                    dataObject.CursorSnapOptions.NotifyPropertiesChanged();
                    dataObject.SelectionFilter.NotifyPropertiesChanged();
                }
            }

            // The BoardParametersViewModel getter returns null when there is no live board, so the
            // reload is skipped in that case.
            BoardParametersViewModel?.Reload(DataObjects?.FirstOrDefault());
        }

        /// <summary>
        /// Returns null when there are no data objects or the first one yields no board.
        /// </summary>
        protected IPCB_Board? GetBoard()
        {
            return DataObjects?.FirstOrDefault()?.GetBoard();
        }

        /// <summary>
        /// Returns null when there is no board or its native object address is zero. Otherwise it
        /// returns a single instance that is created once and cached. That instance is refreshed
        /// through Reload in OnReload rather than recreated.
        /// </summary>
        public BoardParametersViewModel? BoardParametersViewModel
        {
            get
            {
                IPCB_Board? board = GetBoard();
                if (board is null || board.I_ObjectAddress() == IntPtr.Zero)
                {
                    return null;
                }

                return boardParametersViewModel ??= new BoardParametersViewModel();
            }
        }

        public ObservableCollectionEx<PcbPlacementGridWrapper> GridPlacements => GetGridPlacements();
        public ObservableCollection<PcbPlacementGridWrapper> SelectedGridPlacements { get; }

        public ICommand AddCartesianGridCommand
        {
            get
            {
                return addCartesianGridCommand ??= new RelayCommand<object>(p => AddCartesian());
            }
        }

        public ICommand AddPolarGridCommand
        {
            get
            {
                return addPolarGridCommand ??= new RelayCommand<object>(p => AddPolar());
            }
        }

        public ICommand DeleteGridItemCommand
        {
            get
            {
                return deleteGridItemCommand ??= new RelayCommand<object>(DeleteGridItem, p => CanDeleteGridItem());
            }
        }

        public ICommand ShowGridEditorCommand
        {
            get
            {
                return showGridEditorCommand ??= new RelayCommand<object>(ShowGridEditor, p => CanShowGridEditor());
            }
        }

        public ICommand IncrementGridPriorityCommand
        {
            get
            {
                return incrementGridPriorityCommand ??= new RelayCommand<object>(IncrementGridPriority, CanIncrementGridPriority);
            }
        }

        public ICommand DecrementGridPriorityCommand
        {
            get
            {
                return decrementGridPriorityCommand ??= new RelayCommand<object>(DecrementGridPriority, CanDecrementGridPriority);
            }
        }

        /// <summary>
        /// Virtual so derived documents can hide the column or rename its header.
        /// </summary>
        public virtual bool IsGridManagerCompColumnVisible => true;

        public virtual string GridManagerEnabledColumnHeader => "Non Comp";

        private void DeleteGridItem(object arg)
        {
            if (arg is IEnumerable<object> items)
            {
                var stopwatch = StartRecordTime();
                try
                {
                    using (gridPlacements.DeclareSuppressChangeEventsBlock())
                    {
                        foreach (object item in items)
                        {
                            if (item is SelectedGridItem selectedGridItem)
                            {
                                var existingItem = (PcbPlacementGridWrapper) selectedGridItem.Item;
                                // Default grids are skipped and never deleted. Matching this,
                                // CanDeleteGridItem enables the command only when a non-default
                                // grid is selected. The whole selection is still cleared
                                // afterwards.
                                if (!existingItem.IsDefault)
                                {
                                    gridPlacements.Remove(existingItem!);
                                    gridManager!.DeleteGrid(existingItem);
                                }
                            }
                        }

                        SelectedGridPlacements.Clear();
                    }
                }
                finally
                {
                    StopRecordTime(stopwatch, "DeleteGridItemCommand");
                }
            }
        }

        private bool CanDeleteGridItem()
        {
            return SelectedGridPlacements
                .Any(i => !i.IsDefault);
        }

        private void AddCartesian()
        {
            var stopwatch = StartRecordTime();
            try
            {
                // When there is no grid manager, or it returns no grid, the method returns early.
                // The finally block still records the elapsed time.
                var gridPlacement = gridManager?.AddCartesianGrid();
                if (gridPlacement == null)
                {
                    return;
                }

                // The new grid goes to the top priority before it joins the list. Example:
                // existing priorities 1 and 2 become 2 and 3, and the new grid gets 1.
                UpdateGridPriority(gridPlacement);
                gridPlacements.Add(gridPlacement);
            }
            finally
            {
                StopRecordTime(stopwatch, "AddCartesianGridCommand");
            }
        }

        private void AddPolar()
        {
            var stopwatch = StartRecordTime();
            try
            {
                var gridPlacement = gridManager?.AddPolarGrid();
                if (gridPlacement == null)
                {
                    return;
                }

                UpdateGridPriority(gridPlacement);
                gridPlacements.Add(gridPlacement);
            }
            finally
            {
                StopRecordTime(stopwatch, "AddPolarGridCommand");
            }
        }

        private bool CanShowGridEditor()
        {
            // The editor opens for exactly one grid. Zero or several selected grids disable the
            // command.
            return SelectedGridPlacements.Count == 1;
        }

        private void ShowGridEditor(object obj)
        {
            // A grid passed as the command parameter takes precedence over the first selected
            // grid.
            var selectedItem = obj as PcbPlacementGridWrapper ?? SelectedGridPlacements?.FirstOrDefault();
            var dataObject = DataObjects?.FirstOrDefault();
            if (dataObject is not null && selectedItem != null)
            {
                dataObject.RunGridEditor(selectedItem);
            }
        }

        private bool CanIncrementGridPriority(object obj)
        {
            // The manager decides from the current selection. With no manager the result is false,
            // which disables the command.
            return gridManager?.CanIncrementGridPriority(SelectedGridPlacements) ?? false;
        }

        private void IncrementGridPriority(object obj)
        {
            if (gridManager == null)
            {
                return;
            }

            var stopwatch = StartRecordTime();
            // EndUpdate runs before StopRecordTime in the finally block, so the recorded time
            // includes the work done when the update closes.
            BeginUpdate();
            try
            {
                gridManager.IncrementGridPriority(SelectedGridPlacements);
            }
            finally
            {
                EndUpdate();
                StopRecordTime(stopwatch, "IncrementGridPriorityCommand");
            }
        }

        private bool CanDecrementGridPriority(object obj)
        {
            // Mirrors CanIncrementGridPriority, delegating to the manager and returning false when
            // there is no manager.
            return gridManager?.CanDecrementGridPriority(SelectedGridPlacements) ?? false;
        }

        private void DecrementGridPriority(object obj)
        {
            if (gridManager == null)
            {
                return;
            }

            var stopwatch = StartRecordTime();
            BeginUpdate();
            try
            {
                gridManager.DecrementGridPriority(SelectedGridPlacements);
            }
            finally
            {
                EndUpdate();
                StopRecordTime(stopwatch, "DecrementGridPriorityCommand");
            }
        }

        /// <summary>
        /// Shifts every grid already in the list down by one priority step, then assigns priority 1
        /// to the given grid.
        /// </summary>
        private void UpdateGridPriority(PcbPlacementGridWrapper grid)
        {
            foreach (var existingGrid in gridPlacements)
            {
                existingGrid.Priority++;
            }

            grid.Priority = 1;
        }

        public override IEnumerable<object>? GetPropertyPossibleValues(PropertyInfo prop)
        {
            // Supplies the candidate layers for RouteToolPathLayer from the first data object.
            // Every other property falls through to the base implementation.
            if (prop.Name == nameof(RouteToolPathLayer))
            {
                return DataObjects?.FirstOrDefault()?.RouteToolPathLayers;
            }
            return base.GetPropertyPossibleValues(prop);
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbBaseDocumentDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbBaseDocumentDataObject>? DataObjects
        {
            // The getter applies Cast lazily, so an element of the wrong type only throws when the
            // sequence is enumerated. The setter compares references and raises no notification
            // when the same sequence is assigned again.
            get { return DataObjectsInternal?.Cast<PcbBaseDocumentDataObject>(); }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Board";

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(DisplayUnit);

        /// <summary>
        /// Runs after the display unit changes. It reloads the page, updates the first data
        /// object's measurement system, and notifies that MeasurementSystem changed.
        /// </summary>
        private void OnDisplayUnitChanged()
        {
            OnReload();
            PcbBaseDocumentDataObject? dataObject = DataObjects!.FirstOrDefault();
            if (dataObject is not null)
            {
                dataObject.ActualizeMeasurementSystem();
                OnPropertyChanged(nameof(MeasurementSystem));
            }
        }

        public TUnit DisplayUnit
        {
            get => GetDisplayUnit();
            set
            {
                // The guard is raised only around SetDisplayUnit and reset in finally.
                // OnDisplayUnitChanged therefore runs once, for the outer assignment only, after
                // the guard is already clear.
                if (!supressDisplayUnit)
                {
                    try
                    {
                        supressDisplayUnit = true;
                        SetDisplayUnit(value);
                    }
                    finally
                    {
                        supressDisplayUnit = false;
                    }

                    OnDisplayUnitChanged();
                }
            }
        }

        public IBaseWrapper? RouteToolPathLayer
        {
            get => GetRouteToolPathLayer();
            set
            {
                // Uses the same guard pattern as DisplayUnit, but without a follow-up reload.
                if (!supressRouteToolPathLayer)
                {
                    try
                    {
                        supressRouteToolPathLayer = true;
                        SetRouteToolPathLayer(value);
                    }
                    finally
                    {
                        supressRouteToolPathLayer = false;
                    }
                }
            }
        }

        private TUnit GetDisplayUnit()
        {
            // Returns the default TUnit when no data objects are assigned.
            if (DataObjectsInternal is null)
            {
                return default;
            }

            // The value is read through the base class by the name DisplayUnit and cast to TUnit.
            return (TUnit)GetDataObjectPropertyValue(nameof(DisplayUnit));
        }

        private void SetDisplayUnit(TUnit newValue)
        {
            SetDataObjectPropertyValue(nameof(DisplayUnit), newValue);
            // Raising the notification after the write makes bound views read the getter again.
            OnPropertyChanged(nameof(DisplayUnit));
        }

        private IBaseWrapper? GetRouteToolPathLayer()
        {
            var propertyValue = GetDataObjectPropertyValue(nameof(RouteToolPathLayer));
            if (propertyValue is null)
            {
                // A null layer is shown as the base class's empty-selection entry for this list
                // property, not as null.
                return GetEmptySelectionForExternalListProperty(nameof(RouteToolPathLayer)) as IBaseWrapper;
            }

            // The raw layer object is wrapped as a PcbLayer wrapper. SetRouteToolPathLayer unwraps
            // it through WrappedObject before writing it back.
            var wrapper = WrapExternalObject(propertyValue, BaseWrapperType.PcbLayer);
            return wrapper;
        }

        private void SetRouteToolPathLayer(IBaseWrapper? newValue)
        {
            SetDataObjectPropertyValue(nameof(RouteToolPathLayer), newValue?.WrappedObject);
            OnPropertyChanged(nameof(RouteToolPathLayer));
        }
    }
}
