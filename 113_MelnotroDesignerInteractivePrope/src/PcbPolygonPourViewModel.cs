/*
 * Backs the properties panel for one or more selected polygon pours. Each panel property reads and
 * writes through the base view model's data-object accessors, and outside placing and
 * primitive-defaults modes a pending accumulated value takes precedence over the stored one. The
 * outline vertices appear as a cached collection of edge wrappers. Insert and delete commands act
 * directly on every selected pour, while grid edits and CSV import are gathered as accumulated
 * changes and applied in one batch. Repour, shelve and ordering commands call PcbHelper between
 * StartRecordTime and StopRecordTime, and each reload rebuilds the vertex table and the not-poured
 * warning.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Data.Extensions;
using DevExpress.Xpf.Grid;
using WarmUpAttribute = Melnotro.Designer.InteractiveProperties.Contracts.ViewModels.WarmUpAttribute;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using SquareMilsConverter = Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters.SquareMilsValueConverter;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public partial class PcbPolygonPourViewModel : PcbNetPrimitiveViewModel, IPcbNetHolder
    {
        /// <summary>
        /// Supplies the accumulated-change state that ReloadPolySegments and
        /// GetPropertyValueDefined check before acting.
        /// </summary>
        private readonly IChangeAccumulationService changeAccumulationService;
        /// <summary>
        /// Applies grid editing results and CSV import and export for the vertex table, calling
        /// back into AddVertexImpl and SubmitCumulativeChange.
        /// </summary>
        private readonly IOutlineVerticesUpdateViewService outlineVerticesUpdateViewService;
        /// <summary>
        /// True only while RepourPolygonAsync runs; OnReload reads it to keep the progress message
        /// and to hold back the not-poured warning.
        /// </summary>
        private bool isRepouring;

        public PcbPolygonPourViewModel(IChangeAccumulationService changeAccumulationService,
                                       IOutlineVerticesUpdateViewService outlineVerticesUpdateViewService,
                                       INavigationPcbService navigationPcbService,
                                       ISettingsService settingsService)
            : base(navigationPcbService, settingsService)
        {
            this.changeAccumulationService = changeAccumulationService;
            this.outlineVerticesUpdateViewService = outlineVerticesUpdateViewService;
        }

        [UsedImplicitly]
        public bool PolygonSettingsSolid { get; set; }

        [UsedImplicitly]
        public bool PolygonSettingsHatched { get; set; }

        [UsedImplicitly]
        public bool PolygonSettingsOutlined { get; set; }

        /// <summary>
        /// Builds a new list on each call, so a caller that changes it does not affect later calls.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(LocationBehavior),
                typeof(PcbNetActionBehavior),
                typeof(PcbPolygonPourBehavior),
                typeof(PcbNetPrimitiveBehavior)
            };
        }

        /// <summary>
        /// Supplies choice lists by property name. Layer asks the first selected pour for its
        /// layers, which gives null when nothing is selected or the first item is not a
        /// PcbPolygonPourDataObject. The two enum-style properties use the fixed arrays at the end
        /// of the class, and every other name goes to the base.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case nameof(Layer):
                    return (DataObjectsInternal?.FirstOrDefault() as PcbPolygonPourDataObject)?.GetPossibleLayers();
                case nameof(PolygonPourPadSurroundMode):
                    return PolygonPourPadSurroundModePossibleValues;
                case nameof(HatchingStyle):
                    return HatchingStylePossibleValues;
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <summary>
        /// Lazily built vertex table. The cached collection is returned until ReloadPolySegments
        /// clears it. On each rebuild every wrapper is subscribed to SegmentPropertyChanged once,
        /// so ReloadPolySegments must unsubscribe the old wrappers before it drops the cache, or
        /// old rows would keep submitting changes.
        /// </summary>
        [HiddenForMultiselection]
        public ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> PolySegments
        {
            get
            {
                if (polySegments != null)
                {
                    return polySegments;
                }

                polySegments = GetPolySegments();
                // A null result is not cached, so the next read tries the data objects again.
                if (polySegments != null)
                {
                    foreach (var polySegment in polySegments)
                    {
                        polySegment.WrapperPropertyChanged += SegmentPropertyChanged;
                    }
                }

                return polySegments;
            }
        }

        /// <summary>
        /// Row selection in the vertex grid. A change is raised only when the new value differs
        /// from the stored one by ==, so focus restoration does not raise redundant notifications.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper SelectedPolySegment
        {
            get => selectedPolySegment;
            set
            {
                if (value == selectedPolySegment)
                {
                    return;
                }

                selectedPolySegment = value;
                OnPropertyChanged(nameof(SelectedPolySegment));
            }
        }

        /// <summary>
        /// Focused grid row. It is set to the same wrapper as SelectedPolySegment after reloads,
        /// inserts and deletes.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbPolyEdgeInterfaceWrapper CurrentPolySegment
        {
            get => currentPolySegment;
            set
            {
                if (value == currentPolySegment)
                {
                    return;
                }

                currentPolySegment = value;
                OnPropertyChanged(nameof(CurrentPolySegment));
            }
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // keep focused vertex on each PolySegments reloading
            if (propertyName == nameof(PolySegments))
            {
                // The focused row is matched by its Index, not by reference, because the wrappers
                // are rebuilt on reload. Example: focus on Index 3 before the reload selects the
                // new wrapper with Index 3, or null if the new table has fewer than four rows.
                var prevSelectedIndex = currentPolySegment?.Index;
                base.OnPropertyChanged(propertyName);
                if (prevSelectedIndex != null)
                {
                    SelectedPolySegment = polySegments?.FirstOrDefault(x => x.Index == prevSelectedIndex);
                    CurrentPolySegment = SelectedPolySegment;
                }
            }
            else
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Reads the vertex collection through the same accessor as the other properties, so a
        /// pending accumulated value applies here too. A value of any other type throws
        /// InvalidCastException, while null passes through.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> GetPolySegments()
        {
            return (ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper>)GetDataObjectPropertyValue(nameof(PolySegments));
        }

        /// <summary>
        /// Created on first read and cached; it can always execute.
        /// </summary>
        public ICommand RepourPolygonCommand => repourPolygonCommand ??= new RelayCommand(async parameter => await RepourPolygonAsync(), p => true, nameof(RepourPolygonCommand), this);

        /// <summary>
        /// Shows a "Repouring..." warning for 200 ms, runs the repour, then shows "Done" for 700
        /// ms, and each delay gives the panel time to display its message. The outer finally clears
        /// the flag and empties the messages even if the repour throws.
        /// </summary>
        private async Task RepourPolygonAsync()
        {
            isRepouring = true;
            try
            {
                notificationMessages.Clear();
                await ReplaceNotificationCommand(NotificationMessageType.Warning, "Repouring...", 200);

                var sw = StartRecordTime();
                // StopRecordTime sits in its own finally, so it still runs for a failed repour
                // before the outer finally clears the panel.
                try
                {
                    PcbHelper.RepourSelectedPolygons();
                }
                finally
                {
                    StopRecordTime(sw, "RepourPolygonCommand");
                }

                await ReplaceNotificationCommand(NotificationMessageType.Done, "Done", 700);
            }
            finally
            {
                isRepouring = false;
                notificationMessages.Clear();
            }
        }

        /// <summary>
        /// Replaces whatever message is shown with a single one, raises NotificationMessages so
        /// bindings refresh, then waits awaitTime milliseconds.
        /// </summary>
        private async Task ReplaceNotificationCommand(NotificationMessageType messageType, string message, int awaitTime)
        {
            notificationMessages.Clear();
            notificationMessages.Add(new PanelNotificationMessage(messageType, message, null, null));
            OnPropertyChanged(nameof(NotificationMessages));
            await Task.Delay(awaitTime);
        }

        /// <summary>
        /// Each polygon command below wraps one PcbHelper call between StartRecordTime and
        /// StopRecordTime. The stop runs in a finally, so it runs even when the call throws, and
        /// the command parameter is ignored.
        /// </summary>
        public ICommand ShelvePolygonCommand => shelvePolygonCommand ??= new RelayCommand(ShelvePolygon, p => true, nameof(ShelvePolygonCommand), this);

        private void ShelvePolygon(object parameter)
        {
            var sw = StartRecordTime();
            try
            {
                PcbHelper.ShelfSelectedPolygons();
            }
            finally
            {
                StopRecordTime(sw, "ShelvePolygonCommand");
            }
        }

        /// <summary>
        /// Same timing pattern; acts on the polygons currently selected in the editor rather than
        /// on DataObjects.
        /// </summary>
        public ICommand BringToFrontPolygonCommand => bringToFrontPolygonCommand ??= new RelayCommand(BringToFrontPolygon, p => true, nameof(BringToFrontPolygonCommand), this);

        private void BringToFrontPolygon(object parameter)
        {
            var sw = StartRecordTime();
            try
            {
                PcbHelper.BringSelectedPolygonsToFront();
            }
            finally
            {
                StopRecordTime(sw, "BringToFrontPolygonCommand");
            }
        }

        /// <summary>
        /// Same timing pattern as BringToFrontPolygonCommand, for the opposite ordering.
        /// </summary>
        public ICommand SendToBackPolygonCommand => sendToBackPolygonCommand ??= new RelayCommand(SendToBackPolygon, p => true, nameof(SendToBackPolygonCommand), this);

        private void SendToBackPolygon(object parameter)
        {
            var sw = StartRecordTime();
            try
            {
                PcbHelper.SendSelectedPolygonsToBack();
            }
            finally
            {
                StopRecordTime(sw, "SendToBackPolygonCommand");
            }
        }

        /// <summary>
        /// Same timing pattern; starts border modification through PcbHelper.
        /// </summary>
        public ICommand ModifyPolygonCommand => modifyPolygonCommand ??= new RelayCommand(ModifyPolygon, p => true, nameof(ModifyPolygonCommand), this);

        private void ModifyPolygon(object parameter)
        {
            var sw = StartRecordTime();
            try
            {
                PcbHelper.ModifyPolygonBorder();
            }
            finally
            {
                StopRecordTime(sw, "ModifyPolygonCommand");
            }
        }

        public ICommand AddVertexCommand => addVertexCommand ??= new RelayCommand(AddVertex, p => true, nameof(AddVertexCommand), this);

        /// <summary>
        /// Expects a GridAddParameter; any other parameter, or one whose SelectedGridItems is null,
        /// is ignored.
        /// </summary>
        private void AddVertex([NotNull] object param)
        {
            if (param is not GridAddParameter gridAddParameter || gridAddParameter.SelectedGridItems == null)
            {
                return;
            }

            // The insert index is the highest selected row index, or the last row when nothing is
            // selected. Example: rows 2 and 5 selected gives 5, and no selection with 4 rows gives
            // 3. Focus then moves to index 6 or 4.
            var selectedIndex = gridAddParameter.SelectedGridItems.Any()
                                    ? gridAddParameter.SelectedGridItems.Select(p => p.Index).Max()
                                    : PolySegments.Count - 1;

            var sw = StartRecordTime();
            // BeginUpdate and EndUpdate bracket the inserts, with EndUpdate in finally, so the
            // pair stays matched even when an insert throws.
            BeginUpdate();
            try
            {
                // The same index is used for every selected pour, so with multiselection each
                // outline gets a vertex at that position.
                foreach (var p in DataObjects!)
                {
                    p.InsertPolySegmentAt(selectedIndex);
                }
            }
            finally
            {
                EndUpdate();
                StopRecordTime(sw, "AddVertexCommand");
            }

            // move focus to newly inserted row
            SelectedPolySegment = PolySegments.TryGetValue(selectedIndex + 1, out var polyEdge) ? polyEdge : null;
            CurrentPolySegment = SelectedPolySegment;
        }

        /// <summary>
        /// Callback for the vertex-update service. It inserts a copy of a row into the local table
        /// only and records the insert as an accumulated change instead of writing to the data
        /// object. It falls back to the last row when no row has the requested Index. With an empty
        /// table or no pour, only the renumbering below runs.
        /// </summary>
        private void AddVertexImpl(int selectedIndex)
        {
            var selectedSegment = PolySegments.FirstOrDefault(x => x.Index == selectedIndex) ??
                                  PolySegments.LastOrDefault();
            var pour = DataObjects!.FirstOrDefault();

            // add selected polygon object right after the previous point  
            if (selectedSegment != null && pour != null)
            {
                // Example: the copied row sits at position 2, so the new wrapper gets
                // OriginalIndex 3 and is inserted at position 3 with the same X, Y and Angle. The
                // GUID ties the wrapper to its accumulated add command.
                int originalPointIndex = polySegments!.IndexOf(selectedSegment);
                string identifier = Guid.NewGuid().ToString();
                var newSegment = new PcbPolyEdgeInterfaceWrapper(identifier, pour)
                {
                    OriginalIndex = originalPointIndex + 1, Angle = selectedSegment.Angle, X = selectedSegment.X, Y = selectedSegment.Y
                };
                PolySegments.Insert(newSegment.OriginalIndex, newSegment);

                SubmitCumulativeChange(new AddPcbPolygonSegmentAccumulableCommandDescriptor(identifier, newSegment));
            }

            // Renumbers every row so that Index equals its position after the insert. Later
            // lookups by Index, such as the next insert in the same batch, depend on this.
            for (int i = 0; i < PolySegments.Count; i++)
            {
                PolySegments[i].Index = i;
            }
        }

        public ICommand UpdateVertexesCommand => updateVertexesCommand ??= new RelayCommand<List<PcbPolyEdgeEditingResult>>(UpdateVertexes);

        /// <summary>
        /// Applies grid edits as one accumulated batch. Pending changes are dropped first, and
        /// isVertexUpdating is set so that each wrapper change becomes an accumulated change. Every
        /// pour is wrapped in a group update while the service edits the table. Batch mode is
        /// turned off before ApplyCumulativeChanges, so wrapper changes raised while the batch is
        /// applied are not submitted again.
        /// </summary>
        private void UpdateVertexes(List<PcbPolyEdgeEditingResult> items)
        {
            var sw = StartRecordTime();
            CancelCumulativeChanges(this);
            BeginBatchChanges();
            try
            {
                foreach (var p in DataObjects!)
                {
                    p.BeginGroupUpdate();
                }

                outlineVerticesUpdateViewService.UpdateVertexes(PolySegments, items, AddVertexImpl);

                foreach (var p in DataObjects!)
                {
                    p.EndGroupUpdate();
                }
            }
            finally
            {
                EndBatchChanges();
                ApplyCumulativeChanges(this);
                StopRecordTime(sw, "UpdateVertexesCommand");
            }
        }

        /// <summary>
        /// Can execute only when every selected pour is available and has at least four vertices.
        /// </summary>
        public ICommand DeleteVertexCommand => deleteVertexCommand ??= new RelayCommand(DeleteVertex, _ => CanDeleteVertex(), nameof(DeleteVertexCommand), this);

        private void DeleteVertex(object param)
        {
            // Ignores parameters that are not selected grid items or that select nothing.
            if (param is not IEnumerable<SelectedGridItem> gridItems || !gridItems.Any())
            {
                return;
            }

            var sw = StartRecordTime();

            BeginUpdate();
            try
            {
                // The lowest selected index decides where focus lands after deletion. Example:
                // deleting rows 4 and 6 moves focus to row 3, while deleting row 0 finds no row -1
                // and clears focus.
                var selectedIndex = gridItems.Select(p => p.Index).Min();
                foreach (var row in gridItems.OrderByDescending(r => r.Index))
                {
                    foreach (var p in DataObjects!)
                    {
                        // A pour with fewer than four vertices gets no deletion, so no outline
                        // goes below three vertices; the break also ends the pass over the
                        // remaining pours for this row.
                        if (p.VertexCount < 4)
                        {
                            break;
                        }
                        // Rows are deleted by their original grid Index, highest first, so
                        // earlier deletions in the same call do not shift the vertices that the
                        // later indexes refer to.
                        p.DeletePolySegmentAt(row.Index);
                    }
                }

                SelectedPolySegment = PolySegments.TryGetValue(selectedIndex - 1, out var polyEdge) ? polyEdge : null;
                CurrentPolySegment = SelectedPolySegment;
            }
            finally
            {
                EndUpdate();
                StopRecordTime(sw, "DeleteVertexCommand");
            }
        }

        public ICommand ExportToCsvCommand => exportToCsvCommand ??= new RelayCommand<TableView>(ExportToCsv, view => true);

        /// <summary>
        /// Delegates the export to the service and passes the panel's current measurement system
        /// along with the grid view.
        /// </summary>
        private void ExportToCsv(TableView view)
        {
            outlineVerticesUpdateViewService.ExportToCsv(view, MeasurementSystem);
        }

        public ICommand ImportFromCsvCommand => importFromCsvCommand ??= new RelayCommand(ImportFromCsv, _ => true, nameof(ImportFromCsvCommand), this);

        /// <summary>Replaces the outline with the vertices of a CSV file the user picks, as one batch of changes.</summary>
        private void ImportFromCsv(object obj)
        {
            // Pending accumulated changes are cancelled first, so only the imported ones are
            // applied. Only the first selected pour is passed to the service.
            CancelCumulativeChanges(this);
            outlineVerticesUpdateViewService.ImportFromCsv(PolySegments, DataObjects.FirstOrDefault(), SubmitCumulativeChange);
            ApplyCumulativeChanges(this);
        }

        /// <summary>
        /// Sets the flag that SegmentPropertyChanged checks before it submits a change;
        /// EndBatchChanges clears it.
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
        /// Reload table and subscribe to its property change events.
        /// </summary>
        private void ReloadPolySegments()
        {
            // While accumulated changes are pending, the current wrappers are kept, since the
            // pending changes refer to their OriginalIndex values.
            if (changeAccumulationService.HasAccumulatedChanges(this))
            {
                return;
            }

            if (polySegments is not null)
            {
                // Handlers are removed from the old wrappers before the cache is cleared, so old
                // rows stop submitting changes.
                foreach (var polySegment in (Collection<PcbPolyEdgeInterfaceWrapper>)polySegments)
                {
                    polySegment.WrapperPropertyChanged -= SegmentPropertyChanged;
                }
            }

            polySegments = null;
            // Reading PolySegments here rebuilds the cache and subscribes the new wrappers before
            // notifying.
            PolySegments.NotifyPropertiesChanged();
        }

        /// <summary>
        /// Example: two pours with 5 and 3 vertices give false, while 4 and 4 give true. An empty
        /// selection gives true, because All over no items is true.
        /// </summary>
        private bool CanDeleteVertex()
        {
            if (DataObjects == null)
            {
                return false;
            }

            return DataObjects.All(d => d.IsAvailable && d.VertexCount >= 4);
        }

        /// <summary>
        /// The base runs first, so the vertex table is rebuilt from the new selection.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            ReloadPolySegments();
        }

        /// <summary>
        /// Overwrite base method to return defined for cumulatively set properties in panel
        /// </summary>
        public override bool GetPropertyValueDefined(IViewModelProperty prop)
        {
            // A pending accumulated value makes the property count as defined without consulting
            // the data objects.
            if (changeAccumulationService.HasAccumulatedPropertyValue(this, prop.Name))
            {
                return true;
            }

            return base.GetPropertyValueDefined(prop);
        }

        /// <summary>
        /// Runs for every wrapper property change but acts only inside a batch started by
        /// BeginBatchChanges. Outside a batch, changes are not turned into accumulated changes.
        /// </summary>
        private void SegmentPropertyChanged(object? sender, WrapperPropertyChangedEventArgs e)
        {
            if (!isVertexUpdating)
            {
                return;
            }

            var wrapper = sender as PcbPolyEdgeInterfaceWrapper;
            if (wrapper != null && PolySegments != null)
            {
                // Store accumulated indexes because we don't reload PolySegments until finish
                wrapper.OriginalIndex = PolySegments.IndexOf(wrapper);
            }

            // A sender that is not a PcbPolyEdgeInterfaceWrapper still produces a descriptor, with
            // a null wrapper.
            SubmitCumulativeChange(new ChangePcbPolygonSegmentAccumulableCommandDescriptor(wrapper));
        }

        /// <summary>
        /// Messages are cleared before the base reload, and the warning check runs after it. During
        /// a repour the progress message stays and no warning is added. Otherwise the warning needs
        /// non-dialog mode, a pour that is invalid and on the board while not placing, and an empty
        /// message list.
        /// </summary>
        protected override void OnReload()
        {
            if (!isRepouring)
            {
                notificationMessages.Clear();
            }
            ReloadPolySegments();
            base.OnReload();
            if (!IsDialogMode && !isRepouring && (DataObjects?.Any(x => x.IsPolygonPourInvalid && x.InBoard && !IsPlacing) ?? false) && notificationMessages.Count == 0)
            {
                notificationMessages.Add(new PanelNotificationMessage(NotificationMessageType.Warning, Resources.PolygonPour_PolygonNotPoured, Resources.PolygonPour_Repour, RepourPolygonCommand));
            }

            OnPropertyChanged(nameof(HaveNotifications));
            OnPropertyChanged(nameof(NotificationMessages));
        }

        /// <summary>
        /// False when any selected pour is off the board or the panel is in dialog mode. With no
        /// data objects the Any test yields false, so availability then depends on dialog mode
        /// alone.
        /// </summary>
        public override bool IsExtraActionAvailable => !(DataObjects?.Any(x => !x.InBoard) ?? false) && !IsDialogMode;

        #region DataObject properties access methods

        /// <summary>
        /// For every property, Layer included, the stored data-object value is used in
        /// primitive-defaults mode, while placing, or when no accumulated value exists for the
        /// name. Otherwise the pending accumulated value is returned, post-processed where a
        /// converter exists.
        /// </summary>
        protected override object? GetDataObjectPropertyValue(string propName)
        {
            if (string.Equals(propName, nameof(Layer), StringComparison.OrdinalIgnoreCase))
            {
                if (IsPrimitiveDefaults || IsPlacing || !this.HasAccumulatedProperty(propName))
                {
                    return base.GetDataObjectPropertyValue(propName);
                }

                return GetActualPropertyValue(propName);
            }
            if (IsPrimitiveDefaults || IsPlacing || !this.HasAccumulatedProperty(propName))
            {
                return base.GetDataObjectPropertyValue(propName);
            }

            return GetActualPropertyValue(propName);
        }

        /// <summary>
        /// A converter receives both the accumulated value and the stored value. In this class only
        /// Name has one, SpecialSymbolConverter.Default.
        /// </summary>
        private object? GetActualPropertyValue(string propName)
        {
            var converter = GetPostprocessValueConverter(propName);
            if (converter != null)
            {
                return converter.Convert(GetAccumulatedPropertyValue(propName),
                    base.GetDataObjectPropertyValue(propName));
            }

            return GetAccumulatedPropertyValue(propName);
        }

        /// <summary>
        /// Outside normal display mode, or while placing, values are written directly, and Layer is
        /// then written under the name ActiveLayer. In normal mode a calculated smart numeric value
        /// is resolved first, and dependent properties are updated after the write.
        /// </summary>
        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            if (string.Equals(propName, nameof(Layer), StringComparison.OrdinalIgnoreCase))
            {
                if (DisplayMode != PropertiesPanelDisplayMode.Normal || IsPlacing)
                {
                    base.SetDataObjectPropertyValue("ActiveLayer", value);
                }
                else
                {
                    if (value is ISmartNumericValue smartNumeric)
                    {
                        value = ComputeSmartValue(propName, smartNumeric);
                    }
                    base.SetDataObjectPropertyValue(propName, value);
                    UpdateDependentProperties(propName);
                }
            }
            else if (propName == nameof(Name))
            {
                // avoid two polygonAutoneck changes on Layer+Name change
                BeginUpdate();
                try
                {
                    // Example: a null or empty name sets AutoGenerateName to true before the name
                    // is written, while "Pour1" sets it to false.
                    string str = value?.ToString()!;
                    base.SetDataObjectPropertyValue(nameof(AutoGenerateName), string.IsNullOrEmpty(str));
                    base.SetDataObjectPropertyValue(propName, value);
                }
                finally
                {
                    EndUpdate();
                }
            }
            else
            {
                if (DisplayMode != PropertiesPanelDisplayMode.Normal || IsPlacing)
                {
                    base.SetDataObjectPropertyValue(propName, value);
                }
                else
                {
                    if (value is ISmartNumericValue smartNumeric)
                    {
                        value = ComputeSmartValue(propName, smartNumeric);
                    }
                    base.SetDataObjectPropertyValue(propName, value);
                    UpdateDependentProperties(propName);
                }
            }
        }

        /// <summary>
        /// Values that are not calculated pass through unchanged. Calculated ones take the current
        /// accumulated value as their parameter before Compute runs, so the result is based on any
        /// edit still pending.
        /// </summary>
        private object? ComputeSmartValue(string propName, ISmartNumericValue smartNumericValue)
        {
            if (!smartNumericValue.IsCalculated)
            {
                return smartNumericValue;
            }

            var existingValue = GetAccumulatedPropertyValue(propName);
            smartNumericValue.SetNumericParam(existingValue);
            return smartNumericValue.Compute();
        }

        #endregion

        #region Value Converter

        /// <summary>
        /// Only Name is post-processed; every other property returns its accumulated value
        /// unchanged.
        /// </summary>
        public override IPostprocessValueConverter? GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Name))
            {
                return SpecialSymbolConverter.Default;
            }

            return null;
        }

        #endregion

        #region Notification Panel

        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// Reads the same collection the commands fill; OnReload raises this property explicitly
        /// after changing the messages.
        /// </summary>
        public override bool HaveNotifications => NotificationMessages.Any();

        public override IEnumerable<IPanelNotificationMessage> NotificationMessages => notificationMessages;

        #endregion

        #region Data Object Properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get { return typeof(PcbPolygonPourDataObject); }
        }

        /// <summary>
        /// Typed view of DataObjectsInternal. Cast defers the type check, so a non-pour item throws
        /// InvalidCastException only when enumerated. The setter raises a change only for a
        /// different reference.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbPolygonPourDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<PcbPolygonPourDataObject>() ?? (IEnumerable<PcbPolygonPourDataObject>)null; }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;

                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Polygon Pour";

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            get { return "Name"; }
        }

        /// <summary>
        /// Every editable property below follows one pattern. A per-property supress flag blocks
        /// re-entrant sets while the value is being written, and the flag is reset in finally so a
        /// failing write does not block later sets. Example: if writing Layer causes Layer to be
        /// set again, the nested set returns at once.
        /// </summary>
        [PropertyGroup(1)]
        public IBaseWrapper Layer
        {
            get { return GetLayer(); }
            set
            {
                if (supressLayer) return;
                try
                {
                    supressLayer = true;
                    SetLayer(value);
                }
                finally
                {
                    supressLayer = false;
                }
            }
        }

        /// <summary>
        /// Setting Name also updates AutoGenerateName through SetDataObjectPropertyValue, inside
        /// one BeginUpdate and EndUpdate pair.
        /// </summary>
        [EditorAvailable(xPCBTypes.TPrimitiveAttribute.ePolygon)]
        public string? Name
        {
            get { return GetName(); }
            set
            {
                if (supressName) return;
                try
                {
                    supressName = true;
                    SetName(value);
                }
                finally
                {
                    supressName = false;
                }
            }
        }

        public bool AutoGenerateName
        {
            get { return GetAutoGenerateName(); }
            set
            {
                if (supressAutoGenerateName) return;
                try
                {
                    supressAutoGenerateName = true;
                    SetAutoGenerateName(value);
                }
                finally
                {
                    supressAutoGenerateName = false;
                }
            }
        }

        public RT_PCB.TPolyHatchStyle PolyHatchStyle
        {
            get { return GetPolyHatchStyle(); }
            set
            {
                if (supressPolyHatchStyle) return;
                try
                {
                    supressPolyHatchStyle = true;
                    SetPolyHatchStyle(value);
                }
                finally
                {
                    supressPolyHatchStyle = false;
                }
            }
        }

        public bool RemoveIslandsByArea
        {
            get { return GetRemoveIslandsByArea(); }
            set
            {
                if (supressRemoveIslandsByArea) return;
                try
                {
                    supressRemoveIslandsByArea = true;
                    SetRemoveIslandsByArea(value);
                }
                finally
                {
                    supressRemoveIslandsByArea = false;
                }
            }
        }

        /// <summary>
        /// Displayed through the square-mils converter that the alias in the using list names.
        /// </summary>
        [ConverterType(nameof(SquareMilsConverter))]
        public double IslandAreaThreshold
        {
            get { return GetIslandAreaThreshold(); }
            set
            {
                if (supressIslandAreaThreshold) return;
                try
                {
                    supressIslandAreaThreshold = true;
                    SetIslandAreaThreshold(value);
                }
                finally
                {
                    supressIslandAreaThreshold = false;
                }
            }
        }

        /// <summary>
        /// A SmartNumericValue lets the panel accept a calculated entry, which ComputeSmartValue
        /// resolves against the pending value.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> ArcApproximation
        {
            get { return GetArcApproximation(); }
            set
            {
                if (supressArcApproximation) return;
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

        public bool RemoveNarrowNecks
        {
            get { return GetRemoveNarrowNecks(); }
            set
            {
                if (supressRemoveNarrowNecks) return;
                try
                {
                    supressRemoveNarrowNecks = true;
                    SetRemoveNarrowNecks(value);
                }
                finally
                {
                    supressRemoveNarrowNecks = false;
                }
            }
        }

        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> NeckWidthThreshold
        {
            get { return GetNeckWidthThreshold(); }
            set
            {
                if (supressNeckWidthThreshold) return;
                try
                {
                    supressNeckWidthThreshold = true;
                    SetNeckWidthThreshold(value);
                }
                finally
                {
                    supressNeckWidthThreshold = false;
                }
            }
        }

        public bool NeckWidthFromRule
        {
            get { return GetNeckWidthFromRule(); }
            set
            {
                if (supressNeckWidthFromRule) return;
                try
                {
                    supressNeckWidthFromRule = true;
                    SetNeckWidthFromRule(value);
                }
                finally
                {
                    supressNeckWidthFromRule = false;
                }
            }
        }

        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> TrackWidth
        {
            get { return GetTrackWidth(); }
            set
            {
                if (supressTrackWidth) return;
                try
                {
                    supressTrackWidth = true;
                    SetTrackWidth(value);
                }
                finally
                {
                    supressTrackWidth = false;
                }
            }
        }

        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> Grid
        {
            get { return GetGrid(); }
            set
            {
                if (supressGrid) return;
                try
                {
                    supressGrid = true;
                    SetGrid(value);
                }
                finally
                {
                    supressGrid = false;
                }
            }
        }

        public bool UseOctagons
        {
            get { return GetUseOctagons(); }
            set
            {
                if (supressUseOctagons) return;
                try
                {
                    supressUseOctagons = true;
                    SetUseOctagons(value);
                }
                finally
                {
                    supressUseOctagons = false;
                }
            }
        }

        [ConverterType(nameof(LengthConverter))]
        public SmartNumericValue<int> MinTrack
        {
            get { return GetMinTrack(); }
            set
            {
                if (supressMinTrack) return;
                try
                {
                    supressMinTrack = true;
                    SetMinTrack(value);
                }
                finally
                {
                    supressMinTrack = false;
                }
            }
        }

        public bool RemoveDead
        {
            get { return GetRemoveDead(); }
            set
            {
                if (supressRemoveDead) return;
                try
                {
                    supressRemoveDead = true;
                    SetRemoveDead(value);
                }
                finally
                {
                    supressRemoveDead = false;
                }
            }
        }

        public bool PrimitiveLock
        {
            get { return GetPrimitiveLock(); }
            set
            {
                if (supressPrimitiveLock) return;
                try
                {
                    supressPrimitiveLock = true;
                    SetPrimitiveLock(value);
                }
                finally
                {
                    supressPrimitiveLock = false;
                }
            }
        }

        /// <summary>
        /// Hidden while placing, like X and Y.
        /// </summary>
        [HiddenWhenPlacing]
        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                if (supressLocked) return;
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

        public bool IgnoreViolations
        {
            get { return GetIgnoreViolations(); }
            set
            {
                if (supressIgnoreViolations) return;
                try
                {
                    supressIgnoreViolations = true;
                    SetIgnoreViolations(value);
                }
                finally
                {
                    supressIgnoreViolations = false;
                }
            }
        }

        public RT_PCB.TPolygonPourOver PourOver
        {
            get { return GetPourOver(); }
            set
            {
                if (supressPourOver) return;
                try
                {
                    supressPourOver = true;
                    SetPourOver(value);
                }
                finally
                {
                    supressPourOver = false;
                }
            }
        }

        public PolygonPourFillMode FillMode
        {
            get { return GetFillMode(); }
            set
            {
                if (supressFillMode) return;
                try
                {
                    supressFillMode = true;
                    SetFillMode(value);
                }
                finally
                {
                    supressFillMode = false;
                }
            }
        }

        public PolygonPourHatchingStyle? HatchingStyle
        {
            get { return GetHatchingStyle(); }
            set
            {
                if (supressHatchingStyle) return;
                try
                {
                    supressHatchingStyle = true;
                    SetHatchingStyle(value);
                }
                finally
                {
                    supressHatchingStyle = false;
                }
            }
        }

        public PolygonPourPadSurroundMode? PolygonPourPadSurroundMode
        {
            get { return GetPolygonPourPadSurroundMode(); }
            set
            {
                if (supressPolygonPourPadSurroundMode) return;
                try
                {
                    supressPolygonPourPadSurroundMode = true;
                    SetPolygonPourPadSurroundMode(value);
                }
                finally
                {
                    supressPolygonPourPadSurroundMode = false;
                }
            }
        }

        /// <summary>
        /// Read-only; reports false when nothing is selected.
        /// </summary>
        public bool IsCoverlay
        {
            get { return GetIsCoverlay(); }
            // No set because it is ReadOnly.
        }

        /// <summary>
        /// Read-only and shown through the area converter; 0.0 when nothing is selected.
        /// </summary>
        [ConverterType(nameof(AreaConverter))]
        public double Area
        {
            get { return GetArea(); }
            // No set because it is ReadOnly.
        }

        /// <summary>
        /// Hidden while placing and written as a smart numeric value like the other lengths.
        /// </summary>
        [ConverterType(nameof(LengthConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                if (supressX) return;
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

        [ConverterType(nameof(LengthConverter))]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                if (supressY) return;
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

        public bool OptimalVoidRotation
        {
            get { return GetOptimalVoidRotation(); }
            set
            {
                if (supressOptimalVoidRotation) return;
                try
                {
                    supressOptimalVoidRotation = true;
                    SetOptimalVoidRotation(value);
                }
                finally
                {
                    supressOptimalVoidRotation = false;
                }
            }
        }

        public bool ObeyPolygonCutout
        {
            get { return GetObeyPolygonCutout(); }
            set
            {
                if (supressObeyPolygonCutout) return;
                try
                {
                    supressObeyPolygonCutout = true;
                    SetObeyPolygonCutout(value);
                }
                finally
                {
                    supressObeyPolygonCutout = false;
                }
            }
        }

        /// <summary>
        /// A null layer maps to the base's empty-selection entry for Layer; otherwise the raw layer
        /// object is wrapped as a PcbLayer.
        /// </summary>
        private IBaseWrapper GetLayer()
        {
            var v = GetDataObjectPropertyValue(nameof(Layer));
            if (v == null)
            {
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;
            }

            var w = WrapExternalObject(v, BaseWrapperType.PcbLayer);
            return w;
        }

        /// <summary>
        /// Writes the wrapped layer object, or null for a null wrapper, then raises Layer.
        /// </summary>
        private void SetLayer(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(Layer), newValue != null ? newValue.WrappedObject : null);

            OnPropertyChanged(nameof(Layer));
        }

        /// <summary>
        /// Each getter below returns a fixed default when there is no selection: null, false, 0.0,
        /// Solid or the enum default. Otherwise it casts the value from GetDataObjectPropertyValue.
        /// </summary>
        private string GetName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue(nameof(Name));
        }

        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Name), newValue);

            OnPropertyChanged(nameof(Name));
        }

        private bool GetAutoGenerateName()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(AutoGenerateName));
        }

        private void SetAutoGenerateName(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(AutoGenerateName), newValue);

            OnPropertyChanged(nameof(AutoGenerateName));
        }

        private RT_PCB.TPolyHatchStyle GetPolyHatchStyle()
        {
            if (DataObjectsInternal == null)
            {
                return default(RT_PCB.TPolyHatchStyle);
            }

            return (RT_PCB.TPolyHatchStyle)GetDataObjectPropertyValue(nameof(PolyHatchStyle));
        }

        private void SetPolyHatchStyle(RT_PCB.TPolyHatchStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(PolyHatchStyle), newValue);

            OnPropertyChanged(nameof(PolyHatchStyle));
        }

        private bool GetRemoveIslandsByArea()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(RemoveIslandsByArea));
        }

        private void SetRemoveIslandsByArea(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveIslandsByArea), newValue);

            OnPropertyChanged(nameof(RemoveIslandsByArea));
        }

        private double GetIslandAreaThreshold()
        {
            if (DataObjectsInternal == null)
            {
                return 0.0;
            }

            return (double)GetDataObjectPropertyValue(nameof(IslandAreaThreshold));
        }

        private void SetIslandAreaThreshold(double newValue)
        {
            SetDataObjectPropertyValue(nameof(IslandAreaThreshold), newValue);

            OnPropertyChanged(nameof(IslandAreaThreshold));
        }

        /// <summary>
        /// Unboxes an int and relies on SmartNumericValue&lt;int&gt; accepting an int. The setters
        /// pass the SmartNumericValue itself, so SetDataObjectPropertyValue can resolve calculated
        /// entries.
        /// </summary>
        private SmartNumericValue<int> GetArcApproximation()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(ArcApproximation));
        }

        private void SetArcApproximation(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(ArcApproximation), newValue);

            OnPropertyChanged(nameof(ArcApproximation));
        }

        private bool GetRemoveNarrowNecks()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(RemoveNarrowNecks));
        }

        private void SetRemoveNarrowNecks(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveNarrowNecks), newValue);

            OnPropertyChanged(nameof(RemoveNarrowNecks));
        }

        private SmartNumericValue<int> GetNeckWidthThreshold()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(NeckWidthThreshold));
        }

        private void SetNeckWidthThreshold(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(NeckWidthThreshold), newValue);

            OnPropertyChanged(nameof(NeckWidthThreshold));
        }

        private bool GetNeckWidthFromRule()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(NeckWidthFromRule));
        }

        private void SetNeckWidthFromRule(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(NeckWidthFromRule), newValue);

            OnPropertyChanged(nameof(NeckWidthFromRule));
        }

        private SmartNumericValue<int> GetTrackWidth()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(TrackWidth));
        }

        private void SetTrackWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TrackWidth), newValue);

            OnPropertyChanged(nameof(TrackWidth));
        }

        private SmartNumericValue<int> GetGrid()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(Grid));
        }

        private void SetGrid(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Grid), newValue);

            OnPropertyChanged(nameof(Grid));
        }

        private bool GetUseOctagons()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(UseOctagons));
        }

        private void SetUseOctagons(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(UseOctagons), newValue);

            OnPropertyChanged(nameof(UseOctagons));
        }

        private SmartNumericValue<int> GetMinTrack()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(MinTrack));
        }

        private void SetMinTrack(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(MinTrack), newValue);

            OnPropertyChanged(nameof(MinTrack));
        }

        private bool GetRemoveDead()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(RemoveDead));
        }

        private void SetRemoveDead(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(RemoveDead), newValue);

            OnPropertyChanged(nameof(RemoveDead));
        }

        private bool GetPrimitiveLock()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(PrimitiveLock));
        }

        private void SetPrimitiveLock(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(PrimitiveLock), newValue);

            OnPropertyChanged(nameof(PrimitiveLock));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);

            OnPropertyChanged(nameof(Locked));
        }

        private bool GetIgnoreViolations()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(IgnoreViolations));
        }

        private void SetIgnoreViolations(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IgnoreViolations), newValue);

            OnPropertyChanged(nameof(IgnoreViolations));
        }

        private RT_PCB.TPolygonPourOver GetPourOver()
        {
            if (DataObjectsInternal == null)
            {
                return default(RT_PCB.TPolygonPourOver);
            }

            return (RT_PCB.TPolygonPourOver)GetDataObjectPropertyValue(nameof(PourOver));
        }

        private void SetPourOver(RT_PCB.TPolygonPourOver newValue)
        {
            SetDataObjectPropertyValue(nameof(PourOver), newValue);

            OnPropertyChanged(nameof(PourOver));
        }

        /// <summary>
        /// Solid is the value shown when nothing is selected.
        /// </summary>
        private PolygonPourFillMode GetFillMode()
        {
            if (DataObjectsInternal == null)
            {
                return PolygonPourFillMode.Solid;
            }

            return (PolygonPourFillMode)GetDataObjectPropertyValue(nameof(FillMode));
        }

        private void SetFillMode(PolygonPourFillMode newValue)
        {
            SetDataObjectPropertyValue(nameof(FillMode), newValue);

            OnPropertyChanged(nameof(FillMode));
        }

        private PolygonPourHatchingStyle? GetHatchingStyle()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The nullable cast lets a null stored value pass through as null.
            return (PolygonPourHatchingStyle?)GetDataObjectPropertyValue(nameof(HatchingStyle));
        }

        private void SetHatchingStyle(PolygonPourHatchingStyle? newValue)
        {
            SetDataObjectPropertyValue(nameof(HatchingStyle), newValue);

            OnPropertyChanged(nameof(HatchingStyle));
        }

        private PolygonPourPadSurroundMode? GetPolygonPourPadSurroundMode()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (PolygonPourPadSurroundMode?)GetDataObjectPropertyValue(nameof(PolygonPourPadSurroundMode));
        }

        private void SetPolygonPourPadSurroundMode(PolygonPourPadSurroundMode? newValue)
        {
            SetDataObjectPropertyValue(nameof(PolygonPourPadSurroundMode), newValue);

            OnPropertyChanged(nameof(PolygonPourPadSurroundMode));
        }

        private bool GetIsCoverlay()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(IsCoverlay));
        }

        private double GetArea()
        {
            if (DataObjectsInternal == null)
            {
                return 0.0;
            }

            return (double)GetDataObjectPropertyValue(nameof(Area));
        }

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);

            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);

            OnPropertyChanged(nameof(Y));
        }

        private bool GetOptimalVoidRotation()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(OptimalVoidRotation));
        }

        private void SetOptimalVoidRotation(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(OptimalVoidRotation), newValue);

            OnPropertyChanged(nameof(OptimalVoidRotation));
        }

        private bool GetObeyPolygonCutout()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue(nameof(ObeyPolygonCutout));
        }

        private void SetObeyPolygonCutout(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ObeyPolygonCutout), newValue);

            OnPropertyChanged(nameof(ObeyPolygonCutout));
        }

        /// <summary>
        /// One re-entrancy guard per editable property, each set and reset only inside that
        /// property's setter.
        /// </summary>
        private bool supressLayer;
        private bool supressName;
        private bool supressAutoGenerateName;
        private bool supressPolyHatchStyle;
        private bool supressRemoveIslandsByArea;
        private bool supressIslandAreaThreshold;
        private bool supressArcApproximation;
        private bool supressRemoveNarrowNecks;
        private bool supressNeckWidthThreshold;
        private bool supressNeckWidthFromRule;
        private bool supressTrackWidth;
        private bool supressGrid;
        private bool supressUseOctagons;
        private bool supressMinTrack;
        private bool supressRemoveDead;
        private bool supressPrimitiveLock;
        private bool supressLocked;
        private bool supressIgnoreViolations;
        private bool supressPourOver;
        private bool supressFillMode;
        private bool supressHatchingStyle;
        private bool supressPolygonPourPadSurroundMode;
        private bool supressX;
        private bool supressY;
        private bool supressOptimalVoidRotation;
        private bool supressObeyPolygonCutout;

        /// <summary>
        /// Messages bound to the notification panel. ReplaceNotificationCommand and OnReload fill
        /// it, and reloads and repour clear it.
        /// </summary>
        readonly ObservableCollection<PanelNotificationMessage> notificationMessages = new();
        /// <summary>
        /// True only between BeginBatchChanges and EndBatchChanges.
        /// </summary>
        private bool isVertexUpdating;
        /// <summary>
        /// Cache behind PolySegments; null means the next read rebuilds it.
        /// </summary>
        private ViewModelWrapperCollection<PcbPolyEdgeInterfaceWrapper> polySegments;
        private PcbPolyEdgeInterfaceWrapper selectedPolySegment;
        private PcbPolyEdgeInterfaceWrapper currentPolySegment;
        private ICommand repourPolygonCommand;
        private ICommand shelvePolygonCommand;
        private ICommand bringToFrontPolygonCommand;
        private ICommand sendToBackPolygonCommand;
        private ICommand modifyPolygonCommand;
        private ICommand addVertexCommand;
        private ICommand updateVertexesCommand;
        private RelayCommand deleteVertexCommand;
        private ICommand exportToCsvCommand;
        private ICommand importFromCsvCommand;

        /// <summary>
        /// Choice lists that GetPropertyPossibleValues returns for the pad-surround and hatching
        /// properties.
        /// </summary>
        private static readonly object[] PolygonPourPadSurroundModePossibleValues =
        {
            DataModel.PolygonPourPadSurroundMode.Octagons,
            DataModel.PolygonPourPadSurroundMode.Arcs,
        };

        private static readonly object[] HatchingStylePossibleValues =
        {
            PolygonPourHatchingStyle.HatchStyle45,
            PolygonPourHatchingStyle.HatchStyle90,
            PolygonPourHatchingStyle.HatchStyleHorizontal,
            PolygonPourHatchingStyle.HatchStyleVertical,
        };

        #endregion
    }
}
