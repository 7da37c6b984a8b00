/*
 * Shows one or more board-region data objects in the property grid and edits their outline
 * vertices, layer stack and coverlay regions. Scalar properties are read and written by name
 * through GetDataObjectPropertyValue and SetDataObjectPropertyValue. The vertex grid binds to a
 * PolySegments collection that is fetched on first read, and its rows report edits back through
 * SegmentPropertyChanged. Add and delete commands change every data object directly inside
 * BeginUpdate/EndUpdate, while bulk edits and CSV import gather cumulative changes between
 * CancelCumulativeChanges and ApplyCumulativeChanges. OnReload drops the cached collections so the
 * next read fetches them again.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Data.Extensions;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    public partial class PcbBoardRegionViewModel : PcbPrimitiveViewModel
    {
        private readonly IOutlineVerticesUpdateViewService outlineVerticesUpdateViewService;
        /// <summary>
        /// Filled on first read of PolySegments and cleared by ReloadSegments; each wrapper in it
        /// carries a SegmentPropertyChanged subscription that must be removed before the collection
        /// is dropped.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;
        private ViewModelWrapperCollection<PcbLayerStackWrapper> layerStacks;
        private ICommand importFromCsvCommand;
        private PcbPolyEdgeInterfaceWrapper selectedPolySegment;
        private PcbPolyEdgeInterfaceWrapper currentPolySegment;
        private RelayCommand addVertexCommand;
        private ICommand updateVertexesCommand;
        /// <summary>
        /// True only between BeginBatchChanges and EndBatchChanges; while it is set, edits to
        /// segment wrappers become cumulative change commands.
        /// </summary>
        private bool isVertexUpdating;
        private RelayCommand deleteVertexCommand;
        private ICommand exportToCsvCommand;
        private ICommand addCoverlayRegionsCommand;
        private ICommand removeCoverlayRegionsCommand;
        /// <summary>
        /// Re-entrancy guards, one per property: a setter entered again while its own assignment is
        /// running returns at once, so a change notification that writes the same property back
        /// cannot recurse.
        /// </summary>
        private bool supressName;
        private bool supressLocked;
        private bool supressLocked3D;
        private bool supressCustomCoverlays;
        private bool supressArcApproximation;
        private bool supressLayerStack;
        private bool supressX;
        private bool supressY;
        private bool supressLayerStackColor;
        private bool supressPriority;

        /// <summary>
        /// The outline service is kept for bulk vertex edits and CSV import and export; the
        /// navigation service goes to the base view model.
        /// </summary>
        public PcbBoardRegionViewModel(IOutlineVerticesUpdateViewService outlineVerticesUpdateViewService,
                                       INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
            this.outlineVerticesUpdateViewService = outlineVerticesUpdateViewService;
        }

        /// <summary>
        /// A null result is not cached, so the next read asks the data object again.
        /// </summary>
        [HiddenForMultiselection]
        [HiddenWhenPlacing]
        public ViewModelWrapperCollection<PcbLayerStackWrapper> LayerStacks => layerStacks ?? (layerStacks = GetLayerStacks());

        private ViewModelWrapperCollection<PcbLayerStackWrapper> GetLayerStacks()
        {
            return (ViewModelWrapperCollection<PcbLayerStackWrapper>)GetDataObjectPropertyValue(nameof(LayerStacks));
        }

        [HiddenForMultiselection]
        [HiddenWhenPlacing]
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments
        {
            get
            {
                if (polySegments != null) return polySegments;

                // Subscriptions are made once per fetch, over the wrappers present at that moment.
                polySegments = GetPolySegments();
                if (polySegments != null)
                {
                    foreach (var segment in polySegments)
                    {
                        segment.WrapperPropertyChanged += SegmentPropertyChanged;
                    }
                }
                
                return polySegments;
            }
        }

        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper SelectedPolySegment
        {
            get => selectedPolySegment;
            set
            {
                if (selectedPolySegment == value) return;
                selectedPolySegment = value;

                OnPropertyChanged(nameof(SelectedPolySegment));
            }
        }

        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper CurrentPolySegment
        {
            get => currentPolySegment;
            set
            {
                if (currentPolySegment == value) return;
                currentPolySegment = value;

                OnPropertyChanged(nameof(CurrentPolySegment));
            }
        }

        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            return (ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>)GetDataObjectPropertyValue(nameof(PolySegments));
        }

        /// <summary>
        /// Always enabled; AddVertex itself ignores parameters it cannot use.
        /// </summary>
        public ICommand AddVertexCommand => addVertexCommand ?? (addVertexCommand = new RelayCommand(AddVertex, _ => true, nameof(AddVertexCommand), this));

        private void AddVertex(object param)
        {
            // Only a GridAddParameter with a non-null selection is accepted; anything else returns
            // before the timer starts.
            if (param is not GridAddParameter gridAddParameter || gridAddParameter.SelectedGridItems == null) return;
            var stopwatch = StartRecordTime();

            int newVertexIndex;

            BeginUpdate();
            try
            {
                // The insertion index is the highest selected row index, or Count - 1 when nothing
                // is selected. With rows 2 and 5 selected it is 5, and on a four-vertex outline
                // with no selection it is 3. The same index is applied to every region.
                newVertexIndex = gridAddParameter.SelectedGridItems.Any() ? gridAddParameter.SelectedGridItems.Select(p => p.Index).Max() : PolySegments.Count - 1;
                foreach (var dataObject in DataObjects)
                {
                    dataObject.InsertPolySegmentAt(newVertexIndex);
                }
            }
            finally
            {
                // Runs even when an insertion throws, so the scope opened by BeginUpdate is closed
                // and the views are refreshed.
                EndUpdate(true);
                StopRecordTime(stopwatch, nameof(AddVertexCommand));
            }

            // The entry for newVertexIndex + 1 becomes both the selected and the current row; with
            // index 5 that is entry 6, and when TryGetValue finds nothing both are cleared.
            SelectedPolySegment = PolySegments.TryGetValue(newVertexIndex + 1, out var next) ? next : null;
            CurrentPolySegment = SelectedPolySegment;
        }

        private void SegmentPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            // Edits made outside a batch are not recorded here; inside UpdateVertexes each changed
            // wrapper is submitted as one accumulable segment change.
            if (isVertexUpdating)
            {
                var dataObject = sender as PcbPolyEdgeInterfaceWrapper;
                SubmitCumulativeChange(new ChangePcbPolygonSegmentAccumulableCommandDescriptor(dataObject));
            }
        }

        /// <summary>
        /// Callback handed to the outline service by UpdateVertexes. It copies the Angle, X and Y
        /// of the row whose Index equals selectedIndex, or of the last row when none matches, into
        /// a new wrapper with a fresh GUID id. It then inserts that wrapper at selectedIndex and
        /// records an add command. Only the first data object owns the new wrapper, and nothing
        /// happens when there are no rows or no data objects.
        /// </summary>
        private void AddVertexImpl(int selectedIndex)
        {
            var polyEdgeSelf = PolySegments.FirstOrDefault(x => x.Index == selectedIndex) ?? PolySegments.LastOrDefault();
            var boardRegion = DataObjects.FirstOrDefault();

            if (polyEdgeSelf != null && boardRegion != null)
            {
                var vertexId = Guid.NewGuid().ToString();
                var newDataObject = new PcbPolyEdgeInterfaceWrapper(vertexId, boardRegion)
                {
                    OriginalIndex = selectedIndex, Index = selectedIndex, Angle = polyEdgeSelf.Angle, X = polyEdgeSelf.X, Y = polyEdgeSelf.Y
                };

                // OriginalIndex, equal to selectedIndex here, serves as the list position.
                PolySegments.Insert(newDataObject.OriginalIndex, newDataObject);

                SubmitCumulativeChange(new AddPcbPolygonSegmentAccumulableCommandDescriptor(vertexId, newDataObject));
            }
        }

        public ICommand UpdateVertexesCommand => updateVertexesCommand ?? (updateVertexesCommand = new RelayCommand<List<PcbPolyEdgeEditingResult>>(UpdateVertexes));

        private void UpdateVertexes(List<PcbPolyEdgeEditingResult> items)
        {
            var stopwatch = StartRecordTime();

            // Pending cumulative changes are discarded first, so only the edits of this call are
            // applied at the end.
            CancelCumulativeChanges(this);

            BeginBatchChanges();
            try
            {
                outlineVerticesUpdateViewService.UpdateVertexes(PolySegments, items, AddVertexImpl);

                // After the bulk edit the last row becomes selected and current, or both become
                // null when the collection is empty.
                SelectedPolySegment = PolySegments.LastOrDefault();
                CurrentPolySegment = SelectedPolySegment;
            }
            finally
            {
                // EndBatchChanges runs before ApplyCumulativeChanges, so the flag is off and every
                // region has closed its batch before the gathered changes are applied, even when
                // the service throws.
                EndBatchChanges();
                ApplyCumulativeChanges(this);

                StopRecordTime(stopwatch, nameof(UpdateVertexesCommand));
            }
        }

        public ICommand DeleteVertexCommand
        {
            get
            {
                // The command is enabled only while CanDeleteVertex holds, that is, while every
                // region has at least four vertices.
                deleteVertexCommand ??= new RelayCommand(DeleteVertex, _ => CanDeleteVertex(), nameof(DeleteVertexCommand), this);
                return deleteVertexCommand;
            }
        }

        private void DeleteVertex(object param)
        {
            // Accepts only a non-empty sequence of SelectedGridItem; any other parameter returns
            // before the timer starts.
            if (param is not IEnumerable<SelectedGridItem> selectedGridItems || !selectedGridItems.Any()) return;

            var stopwatch = StartRecordTime();
            BeginUpdate();

            try
            {
                // Read before anything is deleted. With rows 3 and 6 removed, deleteMinIndex is 3
                // and the entry for 2 is selected afterwards; when row 0 was among them nothing is
                // selected.
                var deleteMinIndex = selectedGridItems.Select(p => p.Index).Min();

                foreach (var selectedGridItem in selectedGridItems.OrderByDescending(p => p.Index))
                {
                    foreach (var dataObject in DataObjects)
                    {
                        // A region already down to three vertices ends the pass over regions for
                        // this row, so this loop never cuts a region below a triangle; regions
                        // later in DataObjects are skipped for that row too.
                        if (dataObject.VertexCount < 4) break;
                        // Rows are deleted from the highest original index down, so a deletion
                        // never shifts a row that is still to be deleted.
                        dataObject.DeletePolySegmentAt(selectedGridItem.Index);
                    }
                }

                SelectedPolySegment = PolySegments.TryGetValue(deleteMinIndex - 1, out var previos) ? previos : null;
                CurrentPolySegment = SelectedPolySegment;
            }
            finally
            {
                EndUpdate(updateViews: true);
                StopRecordTime(stopwatch, nameof(DeleteVertexCommand));
            }
        }

        public ICommand ExportToCsvCommand => exportToCsvCommand ?? (exportToCsvCommand = new RelayCommand<TableView>(ExportToCsv, _ => true));

        private void ExportToCsv(TableView view)
        {
            // Passes the current MeasurementSystem together with the grid view and leaves the file
            // writing to the outline service.
            outlineVerticesUpdateViewService.ExportToCsv(view, MeasurementSystem);
        }

        public ICommand ImportFromCsvCommand => importFromCsvCommand ??= new RelayCommand(ImportFromCsv, _ => true, nameof(ImportFromCsvCommand), this);

        /// <summary>Replaces the outline with the vertices of a CSV file the user picks, as one batch of changes.</summary>
        private void ImportFromCsv(object obj)
        {
            // Unlike UpdateVertexes this opens no batch, so SegmentPropertyChanged gathers
            // nothing. The service submits its own changes through the SubmitCumulativeChange
            // callback, against the first region only.
            CancelCumulativeChanges(this);
            outlineVerticesUpdateViewService.ImportFromCsv(PolySegments, DataObjects.FirstOrDefault(), SubmitCumulativeChange);
            ApplyCumulativeChanges(this);
        }

        public ICommand AddCoverlayRegionsCommand => addCoverlayRegionsCommand ?? (addCoverlayRegionsCommand = new RelayCommand(AddCoverlayRegions, CanAddCoverlayRegions, nameof(AddCoverlayRegionsCommand), this));

        /// <summary>
        /// Adds coverlay regions on each region without an update scope; only the time taken is
        /// recorded.
        /// </summary>
        private void AddCoverlayRegions(object obj)
        {
            var stopwatch = StartRecordTime();
            try
            {
                foreach (var dataObject in DataObjects)
                {
                    dataObject.AddCoverlayRegions();
                }
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(AddCoverlayRegionsCommand));
            }
        }

        private bool CanAddCoverlayRegions(object obj)
        {
            // With no data objects the command is disabled; for an empty sequence All returns
            // true, so it is enabled.
            if (DataObjects == null) return false;
            return DataObjects.All(x => x.CanAddCoverlay);
        }

        public ICommand RemoveCoverlayRegionsCommand => removeCoverlayRegionsCommand ?? (removeCoverlayRegionsCommand = new RelayCommand(RemoveCoverlayRegions, CanRemoveCoverlayRegions, nameof(RemoveCoverlayRegionsCommand), this));

        private void RemoveCoverlayRegions(object obj)
        {
            var stopwatch = StartRecordTime();        
            try
            {
                foreach (var dataObject in DataObjects)
                {
                    dataObject.RemoveCoverlayRegions();
                }
            }
            finally
            {
                StopRecordTime(stopwatch, nameof(RemoveCoverlayRegionsCommand));
            }
        }

        private bool CanRemoveCoverlayRegions(object obj)
        {
            if (DataObjects == null) return false;
            // Same rule as CanAddCoverlayRegions, but checked against CanRemoveCoverlay.
            return DataObjects.All(x => x.CanRemoveCoverlay);
        }

        /// <summary>
        /// Every data object opens its batch before the flag is raised, and EndBatchChanges closes
        /// them all before clearing it, so segment changes are recorded only while all regions are
        /// batching.
        /// </summary>
        private void BeginBatchChanges()
        {
            foreach (var dataObject in DataObjects)
            {
                dataObject.BeginBatchChanges();
            }

            isVertexUpdating = true;
        }

        private void EndBatchChanges()
        {
            foreach (var dataObject in DataObjects)
            {
                dataObject.EndBatchChanges();
            }

            isVertexUpdating = false;
        }

        void ReloadSegments()
        {
            if (polySegments != null)
            {
                foreach (var segment in polySegments)
                {
                    // Handlers come off the old wrappers so they stop submitting changes once the
                    // collection is replaced.
                    segment.WrapperPropertyChanged -= SegmentPropertyChanged;
                }
            }
            polySegments = null;
            // Reading PolySegments here fetches the collection again and subscribes to its
            // wrappers before its properties are announced as changed.
            PolySegments?.NotifyPropertiesChanged();
        }

        private bool CanDeleteVertex()
        {
            if (DataObjects == null) return false;
            // Four is the lowest count that still leaves three vertices after one deletion,
            // matching the check inside DeleteVertex.
            return DataObjects.All(d => d.VertexCount >= 4);
        }

        protected override void OnReload()
        {
            // Both caches are cleared before base.OnReload so any read during the reload fetches
            // fresh collections; LayerStacks is announced afterwards so bindings fetch it again.
            layerStacks = null;
            ReloadSegments();

            base.OnReload();
            OnPropertyChanged(nameof(LayerStacks));
        }

        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            base.SetDataObjectPropertyValue(propName, value);
            // A colour change also calls UpdateRegionsOnBoard, but only on the first data object,
            // even when several are selected.
            if (propName == nameof(LayerStackColor) && DataObjects != null)
                DataObjects.First()?.UpdateRegionsOnBoard();
        }


        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // Returns a fresh list holding a single behavior type on each call.
            return new List<Type> {typeof(PcbBoardRegionBehavior)};
        }


		[ViewGeneratorIgnore]
		public override Type DataObjectType => typeof(PcbBoardRegionDataObject);

		/// <summary>
		/// Views the base DataObjectsInternal as board-region objects; it is null while nothing is
		/// assigned, which the Can... checks test for.
		/// </summary>
		[ViewGeneratorIgnore]
		public new IEnumerable<PcbBoardRegionDataObject> DataObjects { get => DataObjectsInternal is { } list ? list.Cast<PcbBoardRegionDataObject>() : null;
		set { if (this.DataObjectsInternal == value) return; this.DataObjectsInternal = value; OnPropertyChanged(nameof(DataObjects)); } }
		[ViewGeneratorIgnore]
		public override string DataObjectTypeDisplayName => "Board Region";
		[ViewGeneratorIgnore]
		public override string DefaultFocusedPropertyName => "Name";
		/// <summary>
		/// Each getter returns null or default when no data objects are assigned. Each setter
		/// writes by property name and then raises PropertyChanged for itself.
		/// </summary>
		public string Name { get => GetName(); set { if (supressName) return; try { supressName = true; this.SetName(value); } finally { supressName = false; } } }
		[PropertyGroup(1)]
		[HiddenWhenPlacing]
		public bool Locked { get => GetLocked(); set { if (supressLocked) return; try { supressLocked = true; this.SetLocked(value); } finally { supressLocked = false; } } }
		[PropertyGroup(1)]
		[HiddenWhenPlacing]
		public bool Locked3D { get => GetLocked3D(); set { if (supressLocked3D) return; try { supressLocked3D = true; this.SetLocked3D(value); } finally { supressLocked3D = false; } } }
		[PropertyGroup(1)]
		[HiddenWhenPlacing]
		public bool CustomCoverlays { get => GetCustomCoverlays(); set { if (supressCustomCoverlays) return; try { supressCustomCoverlays = true; this.SetCustomCoverlays(value); } finally { supressCustomCoverlays = false; } } }
		[ConverterType("LengthConverter")]
		public SmartNumericValue<int> ArcApproximation { get => GetArcApproximation(); set { if (supressArcApproximation) return; try { supressArcApproximation = true; this.SetArcApproximation(value); } finally { supressArcApproximation = false; } } }
		public PcbLayerStackWrapper LayerStack { get => GetLayerStack(); set { if (supressLayerStack) return; try { supressLayerStack = true; this.SetLayerStack(value); } finally { supressLayerStack = false; } } }
		[ConverterType("LengthConverter")]
		[HiddenWhenPlacing]
		public SmartNumericValue<int> X { get => GetX(); set { if (supressX) return; try { supressX = true; this.SetX(value); } finally { supressX = false; } } }
		[ConverterType("LengthConverter")]
		[HiddenWhenPlacing]
		public SmartNumericValue<int> Y { get => GetY(); set { if (supressY) return; try { supressY = true; this.SetY(value); } finally { supressY = false; } } }
		public uint LayerStackColor { get => GetLayerStackColor(); set { if (supressLayerStackColor) return; try { supressLayerStackColor = true; this.SetLayerStackColor(value); } finally { supressLayerStackColor = false; } } }
		public int Priority { get => GetPriority(); set { if (supressPriority) return; try { supressPriority = true; this.SetPriority(value); } finally { supressPriority = false; } } }

		private string GetName() { if (DataObjectsInternal == null) return null; return (string)GetDataObjectPropertyValue("Name"); }
		private void SetName(string newValue) { SetDataObjectPropertyValue("Name", newValue); OnPropertyChanged(nameof(Name)); }
		private bool GetLocked() { if (DataObjectsInternal == null) return default; return (bool)GetDataObjectPropertyValue("Locked"); }
		private void SetLocked(bool newValue) { SetDataObjectPropertyValue("Locked", newValue); OnPropertyChanged(nameof(Locked)); }
		private bool GetLocked3D() { if (DataObjectsInternal == null) return default; return (bool)GetDataObjectPropertyValue("Locked3D"); }
		private void SetLocked3D(bool newValue) { SetDataObjectPropertyValue("Locked3D", newValue); OnPropertyChanged(nameof(Locked3D)); }
		private bool GetCustomCoverlays() { if (DataObjectsInternal == null) return default; return (bool)GetDataObjectPropertyValue("CustomCoverlays"); }
		private void SetCustomCoverlays(bool newValue) { SetDataObjectPropertyValue("CustomCoverlays", newValue); OnPropertyChanged(nameof(CustomCoverlays)); }
		/// <summary>
		/// The stored value is unboxed as int before being converted to
		/// SmartNumericValue&lt;int&gt;, so the data object must hand back a boxed int; the same
		/// holds for X and Y.
		/// </summary>
		private SmartNumericValue<int> GetArcApproximation() { if (DataObjectsInternal == null) return default; return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("ArcApproximation"); }
		private void SetArcApproximation(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue("ArcApproximation", newValue); OnPropertyChanged(nameof(ArcApproximation)); }
		private PcbLayerStackWrapper GetLayerStack() { if (DataObjectsInternal == null) return null; return (PcbLayerStackWrapper)GetDataObjectPropertyValue("LayerStack"); }
		private void SetLayerStack(PcbLayerStackWrapper newValue) { SetDataObjectPropertyValue("LayerStack", newValue); OnPropertyChanged(nameof(LayerStack)); }
		private SmartNumericValue<int> GetX() { if (DataObjectsInternal == null) return default; return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X"); }
		private void SetX(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue("X", newValue); OnPropertyChanged(nameof(X)); }
		private SmartNumericValue<int> GetY() { if (DataObjectsInternal == null) return default; return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y"); }
		private void SetY(SmartNumericValue<int> newValue) { SetDataObjectPropertyValue("Y", newValue); OnPropertyChanged(nameof(Y)); }
		private uint GetLayerStackColor() { if (DataObjectsInternal == null) return default; return (uint)GetDataObjectPropertyValue("LayerStackColor"); }
		private void SetLayerStackColor(uint newValue) { SetDataObjectPropertyValue("LayerStackColor", newValue); OnPropertyChanged(nameof(LayerStackColor)); }
		private int GetPriority() { if (DataObjectsInternal == null) return default; return (int)GetDataObjectPropertyValue("Priority"); }
		private void SetPriority(int newValue) { SetDataObjectPropertyValue("Priority", newValue); OnPropertyChanged(nameof(Priority)); }
	}
}
