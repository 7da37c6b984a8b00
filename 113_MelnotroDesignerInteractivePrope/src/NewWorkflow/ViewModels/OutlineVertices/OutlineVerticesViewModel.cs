/*
 * Drives the vertex table for one selected polygon outline: it lists one row per edge and adds,
 * deletes, pastes, imports and exports vertices. Rows are PcbPolyEdgeViewModel instances created
 * from the edge count of the first object's PcbRegionShape2 and rebuilt from scratch after every
 * change. Each command follows the same order: it changes the object inside
 * updateStrategy.ExecuteUpdate, clears the selection, rebuilds the rows, and then selects rows
 * again by index. The selection has to be restored by index because the rebuild replaces every row
 * object, so old row references no longer belong to the table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Extensions;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.OutlineVertices;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using DevExpress.Export;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.XtraPrinting;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.OutlineVertices
{
    /// <summary>
    /// The attribute and the constructor check both limit this view model to a selection of exactly
    /// one object, so FirstObjectUnchecked is the object being edited.
    /// </summary>
    [ForSingleSelectionOnly]
    internal class OutlineVerticesViewModel : PropertyViewModelBase<IPolygonalObject>, IStorageSettingsSource
    {
        /// <summary>
        /// File-dialog filter in "description|pattern" form, shared by the import and export
        /// dialogs.
        /// </summary>
        private const string CsvFileFilter = "CSV (Comma Delimited) (*.csv)|*.CSV";

        private readonly IUpdateStrategy updateStrategy;
        private readonly ISettingsService settingsService;
        private readonly string dataObjectTypeName;
        private readonly LengthValueConverter lengthFormatter;

        private readonly AngleConverter angleConverter;
        private readonly PcbPropertiesSharedData sharedData;
        private PcbPolyEdgeViewModel currentPolyEdgeSegment;
        private bool isDeleteConfirmationVisible;

        public OutlineVerticesViewModel(IReadOnlyList<IPolygonalObject> dataObjects,
            ISettingsService settingsService, LengthValueConverter lengthFormatter, AngleConverter angleConverter,
            PcbPropertiesSharedData sharedData) : base(dataObjects)
        {
            if (dataObjects.Count != 1)
            {
                throw new ArgumentException("OutlineVerticesViewModel can be used only in single selection");
            }
            this.settingsService = settingsService;
            this.lengthFormatter = lengthFormatter;
            this.angleConverter = angleConverter;
            this.sharedData = sharedData;
            updateStrategy = sharedData.UpdateStrategy;
            // The runtime type name of the selected object is handed out together with
            // settingsService through GetStorageSettings.
            dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;

            AddVertexCommand = new SimpleCommand(OnAddVertex);
            DeleteVertexCommand = new SimpleCommand(OnDeleteVertex);
            ExportToCsvCommand = new RelayCommand<TableView>(OnExportToCsv);
            ImportFromCsvCommand = new SimpleCommand(ImportFromCsv);

            // The rows are built before the selection subscription below exists, so this first
            // fill raises no delete-enablement notification.
            UpdatePolyEdgeSegments();

            // IsDeleteVertexEnabled depends on the selection count, so each selection change
            // re-raises it for the bound delete button.
            SelectedPolyEdgeSegments.CollectionChanged += (o, e) => RaisePropertyChanged(nameof(IsDeleteVertexEnabled));
        }

        public ObservableCollectionEx<PcbPolyEdgeViewModel> PolyEdgeSegments { get; } = new ObservableCollectionEx<PcbPolyEdgeViewModel>();

        public ObservableCollectionEx<PcbPolyEdgeViewModel> SelectedPolyEdgeSegments { get; } = new ObservableCollectionEx<PcbPolyEdgeViewModel>();

        public override string PropAutomationId { get { return "OutlineVertices"; } }

        public override Guid[] DependentPropertiesIds { get { return Array.Empty<Guid>(); } }

        /// <summary>
        /// Rows keep their own reference to the polygonal object, so each one is released as well;
        /// after release their getters return null.
        /// </summary>
        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
            foreach (var segment in PolyEdgeSegments)
            {
                segment.ReleaseComObjects();
            }
        }

        public override void Update()
        {
            UpdatePolyEdgeSegments();
            // An empty property name tells WPF bindings that every property may have changed.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// The delete prompt texts are searchable only while the prompt is shown; otherwise the Add
        /// label is. Every row contributes its X and Y text.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            if (IsDeleteConfirmationVisible)
            {
                yield return Resources.DeleteConfirmation;
                yield return Resources.Yes;
                yield return Resources.No;
            }
            else
            {
                yield return Resources.Add;
            }

            foreach (var segment in PolyEdgeSegments)
            {
                yield return segment.XString;
                yield return segment.YString;

                // The angle text is left out when it is null or empty.
                if (!String.IsNullOrEmpty(segment.AngleString))
                {
                    yield return segment.AngleString;
                }
            }
        }

        protected override bool IsReadOnlyOverride()
        {
            return sharedData.IsLockPrimitive;
        }

        public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        public ICommand AddVertexCommand { get; }

        public ICommand DeleteVertexCommand { get; }

        public ICommand ExportToCsvCommand { get; }

        public ICommand ImportFromCsvCommand { get; }

        public bool IsPolySegmentsEditable => GetFromFirstObjectChecked(f => f.IsPolySegmentsEditable);

        public PcbPolyEdgeViewModel CurrentPolyEdgeSegment
        {
            get => currentPolyEdgeSegment;
            set => Set(ref currentPolyEdgeSegment, value);
        }

        public bool IsDeleteConfirmationVisible
        {
            get => isDeleteConfirmationVisible;
            set => Set(ref isDeleteConfirmationVisible, value);
        }

        public bool IsEditEnabled => GetFromFirstObjectChecked(f => f.IsPolySegmentsEditable);

        /// <summary>
        /// Deleting needs at least 4 vertices, so one deletion still leaves a polygon of 3; for
        /// example, with 4 vertices one row can be removed and with 3 none can.
        /// </summary>
        public bool IsDeleteVertexEnabled => IsEditEnabled && SelectedPolyEdgeSegments.Count > 0 && GetFromFirstObjectChecked(f => f.VertexCount) >= 4;

        /// <summary>
        /// Each string row of data becomes one vertex record, and its cells are read from
        /// pasteColumnIndex onward. The method returns false and leaves the object unchanged when
        /// no cell parses.
        /// </summary>
        public bool PasteData(string[][] data, int pasteRowIndex, int pasteColumnIndex)
        {
            var convertedData = data
                .Select(r => ConvertRowPasteData(r, pasteColumnIndex)).ToArray();

            if (convertedData.All(vertData => vertData.IsEmpty()))
            {
                return false;
            }

            // The selected indices are saved before the rows are rebuilt, because the old row
            // objects are thrown away by UpdatePolyEdgeSegments.
            var selectedIndices = SelectedPolyEdgeSegments.Select(edge => edge.Index).ToArray();

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
            {
                FirstObjectUnchecked.PasteVerticesData(pasteRowIndex, convertedData);
            }, PropertyId, "UpdateVertexesCommand");

            SelectedPolyEdgeSegments.Clear();

            UpdatePolyEdgeSegments();

            // The same positions are selected in the new rows without raising per-item change
            // events.
            SelectedPolyEdgeSegments.ReplaceAllSuppressChangeEvents(selectedIndices.Select(i => PolyEdgeSegments[i]));

            return true;
        }

        /// <summary>
        /// Maps cells to fields by column number: 1 is X, 2 is Y and 3 is angle, and any other
        /// column is skipped. The column advances by one for each cell. For example, row ["1","2"]
        /// pasted at column 2 sets Y from "1" and the angle from "2". A cell that fails to parse
        /// leaves its field unset.
        /// </summary>
        private OutlineVertexData ConvertRowPasteData(string[] row, int pasteColumnIndex)
        {
            var re = new OutlineVertexData();
            foreach (var stringValue in row)
            {
                switch (pasteColumnIndex)
                {
                    case 1: // X
                        // Lengths are parsed in the object's own measurement system.
                        if (!lengthFormatter.TryConvertBack(stringValue, FirstObjectUnchecked!.MeasurementSystem, 0, out var valueInt, out _))
                        {
                            break;
                        }

                        re.SetX(valueInt);

                        break;
                    case 2: // Y
                        if (!lengthFormatter.TryConvertBack(stringValue, FirstObjectUnchecked!.MeasurementSystem, 0, out valueInt, out _))
                        {
                            break;
                        }
                        
                        re.SetY(valueInt);

                        break;
                    case 3: // Angle
                        if (!angleConverter.TryConvertBack(stringValue, out var angle))
                        {
                            break;
                        }

                        re.SetAngle(angle);

                        break;
                }

                pasteColumnIndex++;
            }

            return re;
        }

        private void UpdatePolyEdgeSegments()
        {
            // Does nothing when the data objects are not valid, so the existing rows stay as they
            // are.
            if (!DataObjectsValid)
            {
                return;
            }

            // Change events are suppressed while the list is cleared and refilled, so the grid
            // does not react to each individual add.
            using (PolyEdgeSegments.DeclareSuppressChangeEventsBlock())
            {
                PolyEdgeSegments.Clear();
                // A missing region shape yields zero rows.
                var polyEdgeCount = FirstObjectUnchecked.PcbRegionShape2?.GetState_EdgeCount() ?? 0;
                for (int i = 0; i < polyEdgeCount; i++)
                {
                    PolyEdgeSegments.Add(new PcbPolyEdgeViewModel(i, FirstObjectUnchecked, lengthFormatter, angleConverter, updateStrategy, PropertyId));
                }
            }
        }

        private void OnExportToCsv(TableView view)
        {
            // Export happens in three steps: pick a file, configure comma-separated UTF-8 output,
            // then let the grid view write its data through the cell hook below.
            var saveFileDialog = new SaveFileDialogService
            {
                Title = Resources.ExportOutlineVerticesDialogTitle,
                Filter = CsvFileFilter,
                DefaultFileName = "Outline Vertices",
                DefaultExt = ".csv"
            };

            var csvOpt = new CsvExportOptionsEx
            {
                ExportType = ExportType.DataAware,
                Encoding = System.Text.Encoding.UTF8,
                QuoteStringsWithSeparators = false,
                Separator = ",",
            };

            // Data cells go through Converter.ParseValueFromString, which takes the text and the
            // measurement system by reference. Commas are then changed to periods and the value is
            // quoted, so no value can split a column on the "," separator. Header cells are only
            // quoted.
            csvOpt.CustomizeCell += (CustomizeCellEventArgs args) =>
            {
                var stringValue = args.Value?.ToString() ?? string.Empty;
                if (args.AreaType == SheetAreaType.DataArea)
                {
                    var initialValueMeasurementSystem = FirstObjectUnchecked!.MeasurementSystem;

                    if (!string.IsNullOrEmpty(stringValue))
                    {
                        InteractiveProperties.Common.Converter.ParseValueFromString(stringValue, ref initialValueMeasurementSystem, ref stringValue);
                    }

                    args.Value = $"\"{stringValue?.Replace(",", ".")}\"";
                }

                if (args.AreaType == SheetAreaType.Header)
                {
                    args.Value = $"\"{args.Value}\"";
                }

                // Marking the cell handled makes the exporter use the value set here.
                args.Handled = true;
            };

            if (!SaveFileDialogServiceExtensions.ShowDialog(saveFileDialog))
            {
                return;
            }

            // With no view nothing is written, even after the user has confirmed a file name.
            if (view is not null)
            {
                view.ExportToCsv(saveFileDialog.GetFullFileName(), csvOpt);
            }
        }

        private void OnAddVertex()
        {
            if (!IsEditEnabled)
            {
                return;
            }

            // The insert position is the highest selected index, or the last row when nothing is
            // selected. For example, with rows 2 and 5 selected, the insert is at 5 and row 6 is
            // selected afterwards.
            var selectedIndex = SelectedPolyEdgeSegments.Any() ? SelectedPolyEdgeSegments.Max(e => e.Index) : PolyEdgeSegments.Count - 1;

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
            {
                FirstObjectUnchecked.InsertPolySegmentAt(selectedIndex);
            }, PropertyId, nameof(AddVertexCommand));

            SelectedPolyEdgeSegments.Clear();

            UpdatePolyEdgeSegments();

            // The row after the insert position is selected if such an index exists in the rebuilt
            // list.
            if (PolyEdgeSegments.TryGetValue(selectedIndex + 1, out var edgeSegment))
            {
                SelectedPolyEdgeSegments.Add(edgeSegment);
            }

            CurrentPolyEdgeSegment = SelectedPolyEdgeSegments.FirstOrDefault();
        }

        private void OnDeleteVertex()
        {
            if (!IsDeleteVertexEnabled)
            {
                return;
            }

            // The indices are copied before the selection is cleared.
            var selectedIndices = SelectedPolyEdgeSegments.Select(e => e.Index).ToList();

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
            {
                // Deleting from the highest index down keeps the lower indices valid. The loop
                // stops once fewer than 4 vertices remain. For example, deleting rows 1 and 3 from
                // 5 vertices removes 3 and then 1, leaving 3 vertices. With 4 vertices and both
                // rows selected, only row 3 is removed.
                foreach (var selectedIndex in selectedIndices.OrderByDescending(i => i))
                {
                    if (FirstObjectUnchecked.VertexCount < 4)
                    {
                        return;
                    }

                    FirstObjectUnchecked.DeletePolySegmentAt(selectedIndex);
                }
            }, PropertyId, nameof(DeleteVertexCommand));

            SelectedPolyEdgeSegments.Clear();

            UpdatePolyEdgeSegments();

            // The row just before the lowest deleted index is selected if it exists; deleting row
            // 0 leaves nothing selected.
            if (PolyEdgeSegments.TryGetValue(selectedIndices.Min() - 1, out var edgeSegment))
            {
                SelectedPolyEdgeSegments.Add(edgeSegment);
            }

            CurrentPolyEdgeSegment = SelectedPolyEdgeSegments.FirstOrDefault();
        }

        /// <summary>
        /// Reads vertices from a chosen CSV file in the object's measurement system and replaces
        /// the outline with them. Parse and file errors are shown as messages and stop the import
        /// before anything changes.
        /// </summary>
        private void ImportFromCsv()
        {
            var openFileDialog = new OpenFileDialogService
            {
                Title = Resources.ImportOutlineVerticesDialogTitle,
                Filter = CsvFileFilter,
            };

            if (!OpenFileDialogServiceExtensions.ShowDialog(openFileDialog))
            {
                return;
            }

            List<OutlineVertexData> vertices;
            try
            {
                vertices = OutlineVerticesHelper.GetVerticesFromCsv(openFileDialog.GetFullFileName(), FirstObjectUnchecked!.MeasurementSystem);
            }
            catch (InvalidDataException ex)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(ex.Message, "Error");
                return;
            }
            catch (IOException ex)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(ex.Message, "Error");
                return;
            }

            // A file with fewer than 3 vertices is rejected, because it cannot form a polygon.
            if (vertices == null || vertices.Count < 3)
            {
                Melnotro.Controls.Wpf.MessageBox.ShowError(Resources.NotEnoughVerticesInCSV, "Error");
                return;
            }
            
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, _ =>
                {
                    FirstObjectUnchecked.ImportVertices(vertices);
                }, PropertyId,
                "UpdateVertexesCommand");

            // The selection is cleared and, unlike in the other commands, not restored, since the
            // imported outline replaces all rows.
            SelectedPolyEdgeSegments.Clear();
            
            UpdatePolyEdgeSegments();
        }
    }
}
