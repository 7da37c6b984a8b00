/*
 * Turns the drill table of the single selected object into editable column view models and keeps
 * the sort-index bookkeeping that those columns call back into. SetupColumns reads the column
 * collection from the first checked object, wraps each item, and clears the current and selected
 * column. Update repeats this unless the update strategy reports a write to this property in
 * progress. GetStorageSettings hands out the settings service with the data object type name. The
 * dialog command opens the table configuration and refreshes afterwards only in primitive-defaults
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DrillTableColumns;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using PCBInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    /// <summary>
    /// supports next API:
    /// IPCB_DrillTableColumns GetColumns()
    /// void ConfigureDrillTable()
    /// </summary>
    [ForSingleSelectionOnly]
    internal class DrillTableColumnsViewModel : PropertyViewModelBase<PcbDrillTableDataObject>, IStorageSettingsSource
    {
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly IViewRepresentationService viewRepresentationService;
        private readonly ISettingsService settingsService;
        private readonly LengthValueConverter lengthFormatter;

        /// <summary>
        /// Captured once from the first object and null when there is none; it is the type key
        /// returned by GetStorageSettings.
        /// </summary>
        private readonly string dataObjectTypeName;

        public ObservableCollectionEx<DrillTableColumnViewModel> Columns { get; } = new ObservableCollectionEx<DrillTableColumnViewModel>();

        public DrillTableColumnsViewModel(IReadOnlyList<PcbDrillTableDataObject> dataObjects,
            IViewRepresentationService viewRepresentationService,
            ISettingsService settingsService,
            LengthValueConverter lengthFormatter,
            PcbPropertiesSharedData propertiesSharedData)
            : base(dataObjects)
        {
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;
            this.viewRepresentationService = viewRepresentationService;
            this.settingsService = settingsService;
            this.lengthFormatter = lengthFormatter;

            dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;

            ColumnsDialogCommand = new SimpleCommand( ShowColumnsDialog );

            SetupColumns();
        }

        public override void Update()
        {
            // Each column writes through the same strategy, so rebuilding during its own write
            // would replace the column instances mid-edit.
            if ( updateStrategy.IsUpdatingProperty( PropertyId ) )
            {
                return;
            }

            SetupColumns();
            RaisePropertyChanged( string.Empty );
        }

        public void GetStorageSettings( out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut )
        {
            settingsServiceOut = settingsService;
            dataObjectTypeNameOut = dataObjectTypeName;
        }

        /// <summary>
        /// Each column contributes its name, width and sort order, followed by the edit-columns
        /// label.
        /// </summary>
        protected override IEnumerable<string> GetSearchableStrings()
        {
            foreach ( DrillTableColumnViewModel column in Columns )
            {
                yield return column.Name;
                yield return column.Width;
                yield return column.SortOrder.ToString();
            }

            yield return Resources.DrillTable_EditColumns;
        }

        /// <summary>
        /// Cached source for GetColumns; it is null when the first checked object has no columns.
        /// </summary>
        private IPCB_DrillTableColumns TableColumns { get; set; }

        public override string PropAutomationId => "DrillTableColumns";

        public override void ReleaseDataObjects()
        {
            // Columns are cleared and the change is raised so bound views drop the old wrappers.
            Columns.Clear();
            TableColumns = null;
            ReleaseDataObjectsBase();
            RaisePropertyChanged( nameof( Columns ) );
        }

        public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

        public ICommand ColumnsDialogCommand { get; }

        /// <summary>
        /// Closes the gap left in the sort order: with sorted indexes 0, 1, 2 and baseIndex 1, the
        /// column at 2 moves to 1. A negative baseIndex changes nothing.
        /// </summary>
        public void DecreaseSortIndexes( int baseIndex )
        {
            if ( baseIndex < 0 )
            {
                return;
            }

            foreach ( DrillTableColumnViewModel column in GetSortedColumns() )
            {
                int columnSortIndex = column.SortIndex;

                if ( columnSortIndex > baseIndex )
                {
                    column.SortIndex = columnSortIndex - 1;
                }
            }
        }

        public int GetNextSortIndex()
        {
            // The next index is the maximum plus one, not the count, so gaps cannot produce
            // duplicates. For example, indexes 0 and 2 give 3, and no sorted columns give 0.
            ICollection<int> sortedIndexes = GetSortedColumns().Select( column => column.SortIndex ).ToArray();

            if ( !sortedIndexes.Any() )
            {
                return 0;
            }

            return sortedIndexes.Max() + 1;
        }

        public DrillTableColumnViewModel CurrentColumn { get; set; }

        public IEnumerable<DrillTableColumnViewModel> SelectedColumns { get; set; }

        private IEnumerable<DrillTableColumnViewModel> GetSortedColumns()
        {
            // Only columns flagged as sorted take part in the index bookkeeping.
            return Columns.Where( column => column.Sorted );
        }

        private void SetupColumns()
        {
            TableColumns = GetFromFirstObjectChecked(
                 drillTable => drillTable.GetColumns() );

            var columns = GetColumns().ToList();
            // The old wrappers are replaced in one step with change events suppressed; Columns is
            // raised below.
            Columns.ReplaceAllSuppressChangeEvents( !columns.Any() ? Array.Empty<DrillTableColumnViewModel>() : columns );
            // These may point at wrappers that have just been removed, so they are reset.
            CurrentColumn = null;
            SelectedColumns = null;

            RaisePropertyChanged( nameof( Columns ) );
            RaisePropertyChanged( nameof( SelectedColumns ) );
            RaisePropertyChanged( nameof( CurrentColumn ) );
        }

        private IEnumerable<DrillTableColumnViewModel> GetColumns()
        {
            // When TableColumns is null, the lifted comparison is false and no columns are
            // produced.
            for ( var i = 0; i < TableColumns?.GetState_Count(); i++ )
            {
                // Each column gets all unchecked objects, the formatter, this owner for sort-index
                // calls and the shared strategy.
                yield return new DrillTableColumnViewModel( DataObjectsUnchecked, TableColumns?.GetState_Item(i), lengthFormatter, this, updateStrategy );
            }
        }

        private void ShowColumnsDialog()
        {
            FirstObjectUnchecked.ConfigureDrillTable();
            viewRepresentationService.ViewModelDialogPresented(FirstObjectUnchecked.GetServerDocument());
            // Only primitive-defaults mode refreshes here after the dialog.
            if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.PrimitiveDefaults)
            {
                Update();
            }
        }

        ~DrillTableColumnsViewModel()
        {
            Columns.Clear();
            TableColumns = null;
        }
    }
}
