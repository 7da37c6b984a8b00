/*
 * Drives the property panel for one or more selected PCB regions, including keepout regions.
 * Scalar properties are read and written by name through the base class's
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue, and each setter has its own re-entry
 * flag. Outline vertices come from a wrapper collection that is built lazily and rebuilt on
 * reload. Adding and deleting vertices goes straight to every data object inside
 * BeginUpdate/EndUpdate, while grid edits and CSV import go through the cumulative-change
 * pipeline: cancel pending changes, submit descriptors, then apply. Snap points are mirrored from
 * the first data object into SnapPoints after each reload or snap-point command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.Services;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using DevExpress.Data.Extensions;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Binds PcbRegionDataObject instances to the panel, adding outline-vertex, snap-point and
    /// notification handling on top of the keepout primitive view model.
    /// </summary>
    [WarmUp]
    public class PcbRegionViewModel : PcbKeepoutPrimitiveViewModel, IPcbPrimitiveWithSolderMask, IAreaBasedViewModel
    {
        /// <summary>
        /// Performs the vertex grid updates and the CSV export and import for the outline.
        /// </summary>
        private readonly IOutlineVerticesUpdateViewService outlineVerticesUpdateViewService;

        /// <summary>
        /// Cache of the outline wrappers, null until PolySegments is first read; ReloadSegments
        /// unsubscribes from it and resets it to null.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;
        /// <summary>
        /// After a vertex is added or deleted, the selected and current segments are both set to
        /// the same wrapper.
        /// </summary>
        private PcbPolyEdgeInterfaceWrapper selectedPolySegment;
        private PcbPolyEdgeInterfaceWrapper currentPolySegment;
        private RelayCommand addVertexCommand;
        private ICommand updateVertexesCommand;
        /// <summary>
        /// True only while UpdateVertexes runs its batch; SegmentPropertyChanged submits wrapper
        /// edits as cumulative changes only when this is set.
        /// </summary>
        private bool isVertexUpdating;
        private RelayCommand deleteVertexCommand;
        private ICommand exportToCsvCommand;
        private ICommand importFromCsvCommand;
        private ICommand addSnapPointCommand;
        private ICommand deleteSnapPointCommand;
        private ICommand averageSnapPointCommand;

        /// <summary>
        /// Backing list for NotificationMessages; OnReload clears and refills it, so it reflects
        /// the selection as of the last reload.
        /// </summary>
        private readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new ObservableCollection<PanelNotificationMessage>();

        /// <summary>
        /// Each flag is raised by its property setter for the duration of the write, so a nested
        /// set of the same property during that write is ignored.
        /// </summary>
        private bool supressKind;
        private bool supressLocked;
        private bool supressX;
        private bool supressY;
        private bool supressCavityHeight;
        private bool supressSolderMaskExpansion;
        private bool supressSolderMaskExpansionMode;
        private bool supressSolderMaskExpansionEnabled;
        private bool supressArcApproximation;

        public PcbRegionViewModel(
            IOutlineVerticesUpdateViewService outlineVerticesUpdateViewService,
            INavigationPcbService navigationPcbService,
            ISettingsService settingsService)
            : base(
                navigationPcbService,
                settingsService)
        {
            // Only this service is kept here; the navigation and settings services go to the base
            // class.
            this.outlineVerticesUpdateViewService = outlineVerticesUpdateViewService;

            // Both collections are created once and are get-only, so bindings keep the same
            // instances and UpdateSnapPoints changes their contents in place.
            SnapPoints = new ObservableCollectionEx<PcbSnapPointWrapper>();
            SelectedSnapPoints = new ObservableCollectionEx<PcbSnapPointWrapper>();
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            // A new list is built on each call, so callers may modify the result.
            return new List<Type>
                   {
                       typeof(LocationBehavior),
                       typeof(PcbNetActionBehavior),
                       typeof(PcbPrimitiveSolderMaskExpansionBehavior),
                       typeof(PcbPrimitivePasteMaskExpansionBehavior),
                       typeof(PcbRegionBehavior),
                       typeof(PcbKeepoutPrimitiveBehavior),
                       typeof(PcbLibraryPrimitiveBehavior),
                       typeof(PcbNetPrimitiveBehavior),
                       typeof(PcbPrimitiveAreaBehavior)
                   };
        }

        #region Common Properties

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            get
            {
                // In multi-selection, if Keepout has no single value across the objects, the name
                // falls back to a generic label instead of guessing from Keepout.
                if (MultiSelectionMode && !this.GetPropertyValueDefined(GetPropertyByName("Keepout")))
                {
                    return "Multiple objects";
                }

                return Keepout ? "Keepout - Region" : "Region";
            }
        }

        public override string HelpTopic
        {
            get
            {
                if (!Keepout)
                {
                    // For non-keepout regions, every "Keepout" substring is removed from the base
                    // topic; a null base topic stays null through the null-conditional call.
                    return base.HelpTopic?.Replace("Keepout", string.Empty);
                }

                return base.HelpTopic;
            }
        }

        public override IEnumerable<object> GetPropertyPossibleValues(System.Reflection.PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case "Layer":
                {
                    // The layer list depends on Kind: cutouts use the overload called with (true,
                    // false, true), and other kinds use the default overload. In both cases only
                    // the first data object is consulted.
                    if (Kind != RT_PCB.TRegionKind.eRegionKind_Cutout)
                    {
                        IDataObject dataObject = DataObjectsInternal?.FirstOrDefault();
                        if (dataObject is PcbPrimitiveDataObject pcbPrimitiveDataObject)
                        {
                            return pcbPrimitiveDataObject.GetLayerListInDisplayOrder();
                        }
                    }
                    else
                    {
                        IDataObject dataObject = DataObjectsInternal?.FirstOrDefault();
                        if (dataObject is PcbPrimitiveDataObject pcbPrimitiveDataObject)
                        {
                            return pcbPrimitiveDataObject.GetLayerListInDisplayOrder(true, false, true);
                        }
                    }

                    // Reached when there are no data objects or the first one isn't a
                    // PcbPrimitiveDataObject; the layer field then gets no list.
                    return null;
                }

                case "Kind":
                {
                    // Kind choices come from the first data object; null when there is none.
                    return DataObjects?.FirstOrDefault()?.GetRegionKindPossibleValues().Cast<object>();
                }

                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        #endregion

        #region Outline Vertices Settings

        [HiddenForMultiselection]
        [HiddenWhenPlacing]
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments
        {
            // The collection is built on first read and then reused until ReloadSegments clears
            // the cache.
            get
            {
                if (polySegments != null)
                {
                    return polySegments;
                }

                polySegments = GetPolySegments();
                if (polySegments != null)
                {
                    // Each wrapper is subscribed so its edits reach SegmentPropertyChanged;
                    // ReloadSegments unsubscribes these same instances before dropping them, so
                    // handlers don't pile up across reloads.
                    foreach (PcbPolyEdgeInterfaceWrapper pcbPolyEdgeWrapper in polySegments)
                    {
                        pcbPolyEdgeWrapper.WrapperPropertyChanged += SegmentPropertyChanged;
                    }
                }

                return polySegments;
            }
        }

        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper SelectedPolySegment
        {
            get => selectedPolySegment;
            // The change notification is raised only when a different wrapper is assigned.
            set
            {
                if (value != selectedPolySegment)
                {
                    selectedPolySegment = value;
                    OnPropertyChanged(nameof(SelectedPolySegment));
                }
            }
        }


        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper CurrentPolySegment
        {
            get => currentPolySegment;
            set
            {
                if (value != currentPolySegment)
                {
                    currentPolySegment = value;
                    OnPropertyChanged(nameof(CurrentPolySegment));
                }
            }
        }

        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            // The value is fetched by property name through the base class and cast; the cast
            // throws if the stored value is of another non-null type.
            return (ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>)GetDataObjectPropertyValue(nameof(PolySegments));
        }

        #region Add Vertex Command

        public ICommand AddVertexCommand
        {
            get
            {
                // Created on first use and always executable.
                return addVertexCommand ?? (addVertexCommand = new RelayCommand(AddVertex, p => true, nameof(AddVertexCommand), this));
            }
        }

        private void AddVertex(object param)
        {
            // Only a GridAddParameter with a non-null selection is handled; anything else is
            // ignored.
            if (!(param is GridAddParameter gridParameter) || gridParameter.SelectedGridItems == null)
            {
                return;
            }

            // The new vertex goes after the highest selected row, or after the last row when
            // nothing is selected. Example: rows 2 and 5 selected gives selectedIndex 5, and the
            // new row is expected at 6. With no selection and 4 rows, selectedIndex is 3 and the
            // new row is expected at 4.
            int selectedIndex = gridParameter.SelectedGridItems.Any() ? gridParameter.SelectedGridItems.Select(p => p.Index).Max() : PolySegments.Count - 1;

            MeasureExecutionTime(
                nameof(AddVertexCommand),
                () =>
                {
                    // EndUpdate sits in finally, so the update bracket closes even if an insert
                    // throws.
                    BeginUpdate();
                    try
                    {
                        // The insert is made at the same index in every selected region, not only
                        // the first.
                        foreach (PcbRegionDataObject dataObject in DataObjects)
                        {
                            dataObject.InsertPolySegmentAt(selectedIndex);
                        }
                    }
                    finally
                    {
                        EndUpdate();
                    }
                });

            // PolySegments is read again after the update; if no row exists at selectedIndex + 1,
            // the selection is cleared.
            SelectedPolySegment = PolySegments.TryGetValue(selectedIndex + 1, out PcbPolyEdgeInterfaceWrapper newValue) ? newValue : null;
            CurrentPolySegment = SelectedPolySegment;
        }

        private void SegmentPropertyChanged(object sender, WrapperPropertyChangedEventArgs e)
        {
            if (isVertexUpdating)
            {
                // Each edited wrapper is wrapped in its own change descriptor; the
                // cumulative-change pipeline collects these until UpdateVertexes applies them.
                PcbPolyEdgeInterfaceWrapper polySegmentWrapper = sender as PcbPolyEdgeInterfaceWrapper;
                SubmitCumulativeChange(new ChangePcbPolygonSegmentAccumulableCommandDescriptor(polySegmentWrapper));
            }
        }

        /// <summary>
        /// Used as the add-vertex callback during UpdateVertexes. It copies Angle, X and Y from the
        /// segment whose Index matches, or from the last segment when none does, and inserts the
        /// copy into the view collection at that index. Only the first data object is used, and
        /// nothing happens when there are no segments or no data object.
        /// </summary>
        private void AddVertexImpl(int selectedIndex)
        {
            var polysegment = PolySegments.FirstOrDefault(x => x.Index == selectedIndex) ?? PolySegments.LastOrDefault();

            PcbRegionDataObject dataObject = DataObjects.FirstOrDefault();

            if (polysegment != null && dataObject != null)
            {
                // A fresh GUID string identifies the new segment both in the wrapper and in the
                // add descriptor.
                string guid = Guid.NewGuid().ToString();
                PcbPolyEdgeInterfaceWrapper polyline = new PcbPolyEdgeInterfaceWrapper(guid, dataObject)
                {
                    OriginalIndex = selectedIndex,
                    Index = selectedIndex,
                    Angle = polysegment.Angle,
                    X = polysegment.X,
                    Y = polysegment.Y
                };
                PolySegments.Insert(polyline.OriginalIndex, polyline);

                SubmitCumulativeChange(new AddPcbPolygonSegmentAccumulableCommandDescriptor(guid, polyline));
            }
        }

        #endregion

        #region Vertices modification command

        public ICommand UpdateVertexesCommand
        {
            get
            {
                // Created on first use with no can-execute predicate, and takes the list of grid
                // editing results.
                return updateVertexesCommand ?? (updateVertexesCommand = new RelayCommand<List<PcbPolyEdgeEditingResult>>(UpdateVertexes));
            }
        }

        private void UpdateVertexes(List<PcbPolyEdgeEditingResult> items)
        {
            MeasureExecutionTime(
                nameof(UpdateVertexesCommand),
                () =>
                {
                    // Pending cumulative changes are cancelled first, so only the submissions from
                    // this batch are applied. The flag is raised so the service's wrapper edits
                    // are submitted. The finally block lowers the flag and then applies the
                    // changes, even if the service throws.
                    CancelCumulativeChanges(this);
                    BeginBatchChanges();
                    try
                    {
                        outlineVerticesUpdateViewService.UpdateVertexes(
                            PolySegments,
                            items,
                            segmentIndex => AddVertexImpl(segmentIndex));
                    }
                    finally
                    {
                        EndBatchChanges();
                        ApplyCumulativeChanges(this);
                    }
                });
        }

        #endregion

        #region Delete Vertex Command

        public ICommand DeleteVertexCommand
        {
            get
            {
                // Enabled only when every selected region has at least four vertices.
                return deleteVertexCommand ?? (deleteVertexCommand = new RelayCommand(DeleteVertex, p => CanDeleteVertex(), nameof(DeleteVertexCommand), this));
            }
        }

        private void DeleteVertex(object param)
        {
            // Only a non-empty sequence of SelectedGridItem is handled.
            if (param is IEnumerable<SelectedGridItem> segments && segments.Any())
            {
                MeasureExecutionTime(
                    nameof(DeleteVertexCommand),
                    () =>
                    {
                        BeginUpdate();
                        try
                        {
                            // The lowest index is taken before anything is deleted, so the row
                            // above the lowest deleted one can be selected afterwards. Example:
                            // deleting rows 3 and 5 selects row 2. Deleting row 0 looks up -1,
                            // which finds nothing and clears the selection.
                            int minIndex = segments.Select(p => p.Index).Min();
                            foreach (SelectedGridItem selectedGridItem in segments.OrderByDescending(p => p.Index))
                            {
                                foreach (PcbRegionDataObject dataObject in DataObjects)
                                {
                                    // The break leaves only the inner loop, so for this row the
                                    // remaining data objects are skipped; the next lower row
                                    // starts again from the first data object.
                                    if (dataObject.VertexCount < 4)
                                    {
                                        break;
                                    }

                                    // The rows are deleted from the highest index down, against
                                    // the live data object. Each deletion can shift only the
                                    // indices of the rows after it, which are already deleted.
                                    dataObject.DeletePolySegmentAt(selectedGridItem.Index);
                                }
                            }

                            // The selection is set before EndUpdate runs, from PolySegments as it
                            // stands at that point.
                            SelectedPolySegment = PolySegments.TryGetValue(minIndex - 1, out PcbPolyEdgeInterfaceWrapper newValue) ? newValue : null;
                            CurrentPolySegment = SelectedPolySegment;
                        }
                        finally
                        {
                            EndUpdate();
                        }
                    });
            }
        }

        #endregion

        #region Export/Import from CSV

        public ICommand ExportToCsvCommand
        {
            get
            {
                // Always executable; receives the grid view to export.
                return exportToCsvCommand ?? (exportToCsvCommand = new RelayCommand<DevExpress.Xpf.Grid.TableView>(ExportToCsv, view => true));
            }
        }

        private void ExportToCsv(DevExpress.Xpf.Grid.TableView view)
        {
            // The current measurement system is passed with the view, so the export uses the
            // panel's units.
            outlineVerticesUpdateViewService.ExportToCsv(view, MeasurementSystem);
        }

        public ICommand ImportFromCsvCommand
        {
            get
            {
                // Created on first use and always executable; the parameter isn't used.
                return importFromCsvCommand ?? (importFromCsvCommand = new RelayCommand(ImportFromCsv, obj => true, nameof(ImportFromCsvCommand), this));
            }
        }

        /// <summary>Replaces the outline with the vertices of a CSV file the user picks, as one batch of changes.</summary>
        private void ImportFromCsv(object obj)
        {
            // Pending changes are cancelled first, so applying afterwards commits only what the
            // import submits. Unlike UpdateVertexes, the batch flag isn't raised here, so
            // submissions arrive only through the SubmitCumulativeChange callback.
            CancelCumulativeChanges(this);
            outlineVerticesUpdateViewService.ImportFromCsv(PolySegments, DataObjects.FirstOrDefault(), SubmitCumulativeChange);
            ApplyCumulativeChanges(this);
        }
        #endregion

        /// <summary>
        /// Raises the flag checked by SegmentPropertyChanged; EndBatchChanges lowers it.
        /// </summary>
        private void BeginBatchChanges()
        {
            isVertexUpdating = true;
        }

        private void EndBatchChanges()
        {
            isVertexUpdating = false;
        }

        /// <summary>
        /// Unsubscribes the old wrappers and drops the cache. Reading PolySegments then rebuilds
        /// the collection from the data objects, subscribes the new wrappers and notifies the
        /// bindings.
        /// </summary>
        private void ReloadSegments()
        {
            if (polySegments != null)
            {
                foreach (PcbPolyEdgeInterfaceWrapper pcbPolyEdgeWrapper in polySegments)
                {
                    pcbPolyEdgeWrapper.WrapperPropertyChanged -= SegmentPropertyChanged;
                }
            }

            polySegments = null;

            PolySegments.NotifyPropertiesChanged();
        }

        private bool CanDeleteVertex()
        {
            // False when DataObjects is null. Example: regions with 4 and 5 vertices give true,
            // and any region with 3 gives false.
            return DataObjects?.All(d => d.VertexCount >= 4) == true;
        }

        #endregion

        protected override void OnReload()
        {
            // The list is cleared before the base reload, so stale messages don't survive while
            // the data reloads.
            notificationMessages.Clear();

            base.OnReload();
            // Segments are rebuilt after the base reload, so they are read from the freshly loaded
            // data objects.
            ReloadSegments();

            PcbRegionDataObject dataObject = DataObjects?.FirstOrDefault();
            // The first data object's snap points are reloaded before mirroring, so
            // UpdateSnapPoints sees current items.
            dataObject?.SnapPoints.Reload();
            UpdateSnapPoints();

            if (DataObjects != null)
            {
                // One completion message is added when any selected region is in edit-pad mode; it
                // is built from the first data object.
                if (DataObjects.Any(arc => arc.IsInEditPadMode))
                {
                    notificationMessages.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
                }
            }
        }

        /// <summary>
        /// Only NotificationMessages is summarized across the selection; every other property
        /// returns false.
        /// </summary>
        public override bool IsSummarizableProperty(string propertyName)
        {
            if (string.Equals(propertyName, nameof(NotificationMessages)))
            {
                return true;
            }

            return false;
        }

        public override object Summarize(string propertyName, object[] values)
        {
            // The values argument is ignored; a fresh list is built from the current DataObjects
            // using the same edit-pad rule as OnReload.
            ObservableCollection<PanelNotificationMessage> tempList = new ObservableCollection<PanelNotificationMessage>();

            if (DataObjects != null)
            {
                if (DataObjects.Any(arc => arc.IsInEditPadMode))
                {
                    tempList.Add(PcbPadViewModel.GetCompleteEditingMessage(DataObjects.First()));
                }
            }

            return tempList;
        }

        /// <summary>
        /// Keepout regions focus DefaultFocusedPropertyName, and other regions focus Layer.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string FocusedPropertyName => Keepout ? DefaultFocusedPropertyName : nameof(Layer);

        /// <summary>
        /// Mirrors only the first data object's snap points; UpdateSnapPoints keeps the instances
        /// in step with that store.
        /// </summary>
        [HiddenForMultiselection]
        public ObservableCollectionEx<PcbSnapPointWrapper> SnapPoints { get; }

        /// <summary>
        /// Drives CanAverageSnapPoint and is trimmed by UpdateSnapPoints when a point leaves the
        /// store.
        /// </summary>
        public ObservableCollectionEx<PcbSnapPointWrapper> SelectedSnapPoints { get; }

        #region Commands

        public ICommand AddSnapPointCommand
        {
            get
            {
                return addSnapPointCommand ?? (addSnapPointCommand = new RelayCommand<object>(AddSnapPoint));
            }
        }

        private void AddSnapPoint(object arg)
        {
            MeasureExecutionTime(
                nameof(AddSnapPointCommand),
                () =>
                {
                    // The point is created in the first data object's store; nothing happens when
                    // there is no data object or Add returns null.
                    PcbSnapPointWrapper newVertex = DataObjects?.FirstOrDefault()?.SnapPoints.Add();
                    if (newVertex != null)
                    {
                        SnapPoints.Add(newVertex);
                        // The new point becomes the only selected snap point.
                        SelectedSnapPoints.Clear();
                        SelectedSnapPoints.Add(newVertex);
                    }
                });
        }

        public ICommand DeleteSnapPointCommand
        {
            get
            {
                return deleteSnapPointCommand ?? (deleteSnapPointCommand = new RelayCommand<object>(DeleteSnapPoint));
            }
        }

        private void DeleteSnapPoint(object arg)
        {
            MeasureExecutionTime(
                nameof(DeleteSnapPointCommand),
                () =>
                {
                    // Only SelectedGridItem elements whose Item is a PcbSnapPointWrapper are kept.
                    // A non-enumerable argument gives null and nothing is deleted. An empty result
                    // is still passed to Delete and followed by a refresh.
                    PcbSnapPointWrapper[] removeItems = (arg as IEnumerable<object>)?.OfType<SelectedGridItem>().Select(item => item.Item).OfType<PcbSnapPointWrapper>().ToArray();
                    if (removeItems != null)
                    {
                        DataObjects?.FirstOrDefault()?.SnapPoints.Delete(removeItems);

                        // The refresh drops the deleted wrappers from both SnapPoints and
                        // SelectedSnapPoints.
                        UpdateSnapPoints();
                    }
                });
        }

        public ICommand AverageSnapPointCommand
        {
            get
            {
                return averageSnapPointCommand ?? (averageSnapPointCommand = new RelayCommand<object>(AverageSnapPoint, p => CanAverageSnapPoint()));
            }
        }

        private bool CanAverageSnapPoint()
        {
            // At least two selected points are needed to average.
            return SelectedSnapPoints.Count > 1;
        }

        private void AverageSnapPoint(object arg)
        {
            MeasureExecutionTime(
                nameof(AverageSnapPointCommand),
                () =>
                {
                    // The refresh runs before the reselection, so the averaged wrapper is already
                    // in SnapPoints and any points removed by Average are gone from the selection.
                    PcbSnapPointWrapper averaged = DataObjects?.FirstOrDefault()?.SnapPoints.Average(SelectedSnapPoints);

                    UpdateSnapPoints();

                    if (averaged != null)
                    {
                        SelectedSnapPoints.Clear();
                        SelectedSnapPoints.Add(averaged);
                    }
                });
        }

        #endregion

        private void MeasureExecutionTime(string functionName, Action action)
        {
            // The timing is recorded in finally, so the duration is logged even when the action
            // throws; a null action records an empty run.
            Stopwatch stopwatch = StartRecordTime();
            try
            {
                action?.Invoke();
            }
            finally
            {
                StopRecordTime(stopwatch, functionName);
            }
        }

        private void UpdateSnapPoints()
        {
            // Reconciles the collection rather than rebuilding it, so existing wrapper instances
            // and their selection survive. Example: SnapPoints holds A(0) and B(1), and the store
            // holds B(1) and C(2). A is removed from both collections, C is appended, and the sort
            // gives B, C.
            PcbRegionDataObject dataObject = DataObjects?.FirstOrDefault();
            // Change events on SnapPoints are suppressed for the whole reconciliation.
            using (SnapPoints.DeclareSuppressChangeEventsBlock())
            {
                // With no data object, both collections are emptied.
                if (dataObject is null)
                {
                    SelectedSnapPoints.Clear();
                    SnapPoints.Clear();

                    return;
                }

                // Holds the store's current items for the Except below.
                HashSet<PcbSnapPointWrapper> hashSet = new HashSet<PcbSnapPointWrapper>();

                foreach (PcbSnapPointWrapper vertex in dataObject.SnapPoints.Items)
                {
                    hashSet.Add(vertex);

                    if (!SnapPoints.Contains(vertex))
                    {
                        SnapPoints.Add(vertex);
                    }
                }


                // ToList takes a snapshot first, because removing from SnapPoints while Except is
                // still enumerating it would modify the source during iteration.
                foreach (PcbSnapPointWrapper p in SnapPoints.Except(hashSet).ToList())
                {
                    SelectedSnapPoints.Remove(p);
                    SnapPoints.Remove(p);
                }

                // Sorting by Index keeps the grid order matching the store's numbering after
                // additions.
                SnapPoints.Sort(p => p.Index);

                foreach (PcbSnapPointWrapper p in SnapPoints)
                {
                    // Each wrapper is notified, so rows that were kept also show values changed in
                    // the store.
                    p.NotifyPropertiesChanged();
                }
            }
        }

        #region Advanced Settings

        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// True when the message list has any entries.
        /// </summary>
        public override bool HaveNotifications => NotificationMessages.Any();

        public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

        public override bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            // The listed properties are hidden from the advanced view when any selected region has
            // a custom mask in edit mode on its layer; all other properties are never excluded
            // here.
            switch (property.Name)
            {
                case nameof(IsNetInformationShown):
                case nameof(Net):
                case nameof(Layer):
                case nameof(SolderMaskExpansionMode):
                case nameof(PasteMaskExpansionMode):
                case nameof(Kind):
                    return DataObjects.Any(o => PcbHelper.Pad.IsCustomMaskInEditMode(o.WrappedPcbObject, o.Layer));
            }

            return false;
        }

        #endregion

        #region Primitive Settings

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbRegionDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<PcbRegionDataObject> DataObjects
        {
            // Cast is lazy, so an element that isn't a PcbRegionDataObject throws only when the
            // sequence is enumerated.
            get => DataObjectsInternal?.Cast<PcbRegionDataObject>();
            set
            {
                // Assigning the same instance returns early without raising a notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        #endregion
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "RestrictedOnLayer";

        public RT_PCB.TRegionKind Kind
        {
            // As with every scalar property below, the getter reads through a private helper that
            // returns a default when there are no data objects. The setter writes every selected
            // object through SetDataObjectPropertyValue and then raises the change notification.
            get => GetKind();
            set
            {
                if (!supressKind)
                {
                    try
                    {
                        supressKind = true;
                        SetKind(value);
                    }
                    finally
                    {
                        supressKind = false;
                    }
                }
            }
        }

        [HiddenWhenPlacing]
        public bool Locked
        {
            get => GetLocked();
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> CavityHeight
        {
            get => GetCavityHeight();
            set
            {
                if (!supressCavityHeight)
                {
                    try
                    {
                        supressCavityHeight = true;
                        SetCavityHeight(value);
                    }
                    finally
                    {
                        supressCavityHeight = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> SolderMaskExpansion
        {
            get => GetSolderMaskExpansion();
            set
            {
                if (!supressSolderMaskExpansion)
                {
                    try
                    {
                        supressSolderMaskExpansion = true;
                        SetSolderMaskExpansion(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansion = false;
                    }
                }
            }
        }

        public RT_PCB.TMaskExpansionMode SolderMaskExpansionMode
        {
            get => GetSolderMaskExpansionMode();
            set
            {
                if (!supressSolderMaskExpansionMode)
                {
                    try
                    {
                        supressSolderMaskExpansionMode = true;
                        SetSolderMaskExpansionMode(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionMode = false;
                    }
                }
            }
        }

        public bool SolderMaskExpansionEnabled
        {
            get => GetSolderMaskExpansionEnabled();
            set
            {
                if (!supressSolderMaskExpansionEnabled)
                {
                    try
                    {
                        supressSolderMaskExpansionEnabled = true;
                        SetSolderMaskExpansionEnabled(value);
                    }
                    finally
                    {
                        supressSolderMaskExpansionEnabled = false;
                    }
                }
            }
        }

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> ArcApproximation
        {
            get => GetArcApproximation();
            set
            {
                if (!supressArcApproximation)
                {
                    try
                    {
                        supressArcApproximation = true;
                        SetArcApproximation(value);
                    }
                    finally
                    {
                        supressArcApproximation = false;
                    }
                }
            }
        }

        [ConverterType("AreaConverter")]
        public double Area => GetArea();

        #region Private Methods

        private RT_PCB.TRegionKind GetKind()
        {
            // Returns the enum's default value when there are no data objects.
            return DataObjectsInternal == null ? default : (RT_PCB.TRegionKind)GetDataObjectPropertyValue(nameof(Kind));
        }

        private void SetKind(RT_PCB.TRegionKind newValue)
        {
            SetDataObjectPropertyValue(nameof(Kind), newValue);
            OnPropertyChanged(nameof(Kind));
        }

        private bool GetLocked()
        {
            // False when there are no data objects.
            return DataObjectsInternal != null && (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private SmartNumericValue<int> GetX()
        {
            // The stored value is a boxed int, unboxed and then converted to
            // SmartNumericValue<int>. The result is null when there are no data objects, and the
            // unboxing throws if the boxed value isn't exactly an int.
            return DataObjectsInternal == null ? null : (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(X)));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            return DataObjectsInternal == null ? null : (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(Y)));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        private SmartNumericValue<int> GetCavityHeight()
        {
            return DataObjectsInternal == null ? null : (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(CavityHeight)));
        }

        private void SetCavityHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(CavityHeight), newValue);
            OnPropertyChanged(nameof(CavityHeight));
        }

        private SmartNumericValue<int> GetSolderMaskExpansion()
        {
            return DataObjectsInternal == null ? null : (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(SolderMaskExpansion)));
        }

        private void SetSolderMaskExpansion(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansion), newValue);
            OnPropertyChanged(nameof(SolderMaskExpansion));
        }

        private RT_PCB.TMaskExpansionMode GetSolderMaskExpansionMode()
        {
            // Returns the enum's default value when there are no data objects.
            return DataObjectsInternal == null ? default : (RT_PCB.TMaskExpansionMode)GetDataObjectPropertyValue(nameof(SolderMaskExpansionMode));
        }

        private void SetSolderMaskExpansionMode(RT_PCB.TMaskExpansionMode newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansionMode), newValue);
            OnPropertyChanged(nameof(SolderMaskExpansionMode));
        }

        private bool GetSolderMaskExpansionEnabled()
        {
            // False when there are no data objects.
            return DataObjectsInternal != null && (bool)GetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled));
        }

        private void SetSolderMaskExpansionEnabled(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(SolderMaskExpansionEnabled), newValue);
            OnPropertyChanged(nameof(SolderMaskExpansionEnabled));
        }

        private SmartNumericValue<int> GetArcApproximation()
        {
            return DataObjectsInternal == null ? null : (SmartNumericValue<int>)((int)GetDataObjectPropertyValue(nameof(ArcApproximation)));
        }

        private void SetArcApproximation(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(ArcApproximation), newValue);
            OnPropertyChanged(nameof(ArcApproximation));
        }

        private double GetArea()
        {
            // The area is stored as a boxed long, unboxed and widened to double; the result is 0
            // when there are no data objects.
            return DataObjectsInternal == null ? 0 : (long)GetDataObjectPropertyValue(nameof(Area));
        }

        #endregion
    }
}
