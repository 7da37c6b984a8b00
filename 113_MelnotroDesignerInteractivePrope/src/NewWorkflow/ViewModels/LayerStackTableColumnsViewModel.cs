/*
 * Edits the columns of a layer stack table: it reads the column set from the first data object and
 * wraps each column in a LayerStackTableColumnViewModel. AvailableColumns holds every wrapper, and
 * Columns holds only the visible ones. SetupColumns rebuilds both lists from scratch at
 * construction and on each Update, releasing the old wrappers first. It restores the current
 * column from an index kept in PcbPropertiesSharedData, so the choice survives rebuilds. The
 * commands show, hide and reorder columns through the wrappers, and in AdvancedPcbLibrary display
 * mode each one calls Update straight away to rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LayerStackTableColumns;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class LayerStackTableColumnsViewModel : PropertyViewModelBase<PcbLayerStackTableDataObject>, IStorageSettingsSource
{
    private readonly IUpdateStrategy updateStrategy;
    private readonly ISettingsService settingsService;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;

    /// <summary>
    /// Replaced on every SetupColumns and set to null on release; GetAllColumns reads its count and
    /// columns from here.
    /// </summary>
    private PCBInterfaces.IPCB_LayerStackTableColumns TableColumns { get; set; }

    private readonly string dataObjectTypeName;

    public LayerStackTableColumnsViewModel(IReadOnlyList<PcbLayerStackTableDataObject> dataObjects,
        ISettingsService settingsService, LengthValueConverter lengthFormatter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.settingsService = settingsService;
        this.lengthFormatter = lengthFormatter;
        this.propertiesSharedData = propertiesSharedData;
        // Read once at construction and null when there is no first data object;
        // GetStorageSettings hands it out together with the settings service.
        dataObjectTypeName = FirstObjectUnchecked?.GetType().Name;
        
        AddColumnCommand = new RelayCommand<LayerStackTableColumnViewModel>(AddColumn);
        DeleteColumnCommand = new SimpleCommand(DeleteColumn);
        MoveColumnUpCommand = new SimpleCommand(MoveColumnUp);
        MoveColumnDownCommand = new SimpleCommand(MoveColumnDown);

        // The column lists are already created by their initializers here, and this first build
        // also sets CurrentColumn and writes its index into the shared data.
        SetupColumns();
    }

    public void GetStorageSettings(out ISettingsService settingsServiceOut, out string dataObjectTypeNameOut)
    {
        settingsServiceOut = settingsService;
        dataObjectTypeNameOut = dataObjectTypeName;
    }

    public ObservableCollectionEx<LayerStackTableColumnViewModel> Columns { get; } = new ObservableCollectionEx<LayerStackTableColumnViewModel>();
    public ObservableCollectionEx<LayerStackTableColumnViewModel> AvailableColumns { get; } = new ObservableCollectionEx<LayerStackTableColumnViewModel>();
    public ObservableCollectionEx<LayerStackTableColumnViewModel> SelectedColumns { get; set; } = new ObservableCollectionEx<LayerStackTableColumnViewModel>();

    private LayerStackTableColumnViewModel currentColumn;

    public LayerStackTableColumnViewModel CurrentColumn
    {
        get { return currentColumn; }
        // The value is expected to be non-null, because ColumnIndex is read from it before any
        // null check.
        set
        {
            currentColumn = value;
            propertiesSharedData.LayerStackTableCurrentColumnIndex = currentColumn.ColumnIndex;

            // The selection becomes just the current column, with change events suppressed so that
            // the single SelectedColumns notification below reports it.
            SelectedColumns.ReplaceAllSuppressChangeEvents(new[] { CurrentColumn });
            currentColumn?.InvalidateCanHideAndCanShow();

            RaisePropertyChanged(nameof(SelectedColumns));
            RaisePropertyChanged(nameof(CanDeleteColumn));
            RaisePropertyChanged(nameof(CanMoveColumnDown));
            RaisePropertyChanged(nameof(CanMoveColumnUp));
        }
    }

    public override void Update()
    {
        // Rebuilding is skipped while this property is itself being written through the update
        // strategy, so the lists are not replaced in the middle of an edit.
        if (updateStrategy.IsUpdatingProperty(PropertyId))
        {
            return;
        }

        SetupColumns();

        // An empty property name tells bindings that every property may have changed.
        RaisePropertyChanged(string.Empty);
    }

    /// <summary>
    /// Search covers the names and widths of all columns, hidden ones included, plus the captions
    /// of the up, down and add buttons.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        foreach (var column in AvailableColumns)
        {
            yield return column.Name;
            yield return column.Width;
        }

        yield return Properties.Resources.LayerStackTable_Up;
        yield return Properties.Resources.LayerStackTable_Down;
        yield return Properties.Resources.Add;
    }

    public override string PropAutomationId => "LayerStackTableColumns";

    /// <summary>
    /// Wrappers in both lists are released, then the column set is dropped before the base class
    /// releases the data objects.
    /// </summary>
    public override void ReleaseDataObjects()
    {
        foreach (var c in AvailableColumns)
        {
            c.ReleaseObjects();
        }
        
        foreach (var column in Columns)
        {
            column.ReleaseObjects();
        }

        TableColumns = null;

        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// When TableColumns is null, count is null and the loop condition is false, so nothing is
    /// yielded; with a count of 5, indexes 0 to 4 are wrapped. Each enumeration creates new
    /// wrappers that the caller must release.
    /// </summary>
    public IEnumerable<LayerStackTableColumnViewModel> GetAllColumns()
    {
        var count = TableColumns?.GetCount();
        for (int columnIndex = 0; columnIndex < count; columnIndex++)
        {
            yield return new LayerStackTableColumnViewModel(DataObjectsUnchecked,
                TableColumns?.GetColumnByIndex_IPCB_LayerStackTableColumns(columnIndex), lengthFormatter, this,
                updateStrategy);
        }
    }

    public ICommand AddColumnCommand { get; }

    public ICommand DeleteColumnCommand { get; }

    /// <summary>
    /// False when there is no current column.
    /// </summary>
    public bool CanDeleteColumn => CurrentColumn?.CanHide ?? false;

    public ICommand MoveColumnUpCommand { get; }

    /// <summary>
    /// Needs exactly one selected column and a current column that can move up.
    /// </summary>
    public bool CanMoveColumnUp => SelectedColumns?.Count == 1 && CurrentColumn is { CanMoveUp: true };

    public ICommand MoveColumnDownCommand { get; }

    public bool CanMoveColumnDown => SelectedColumns?.Count == 1 && CurrentColumn is { CanMoveDown: true };

    private void SetupColumns()
    {
        TableColumns = null;
        TableColumns = GetFromFirstObjectChecked(layerTable => layerTable.GetColumns());

        // Saved before the rebuild, because assigning CurrentColumn below overwrites the shared
        // index.
        var tempCurrentColumnIndex = propertiesSharedData.LayerStackTableCurrentColumnIndex;

        foreach (var c in AvailableColumns)
        {
            c.ReleaseObjects();
        }
        var allColumns = GetAllColumns().ToList();
        AvailableColumns.ReplaceAllSuppressChangeEvents(allColumns.Any() ? allColumns : []);
        foreach (var column in Columns)
        {
            column.ReleaseObjects();
        }
        // Columns reuses the same wrapper instances as AvailableColumns, filtered to the visible
        // ones.
        Columns.ReplaceAllSuppressChangeEvents(AvailableColumns.Where(column => column.IsVisible));
        SelectedColumns.ReplaceAllSuppressChangeEvents([]);

        // With a stored index of 3, column 3 is chosen if it is still visible; otherwise the first
        // visible column is used, and First needs at least one visible column.
        var newCurrentColumn = Columns.FirstOrDefault(column => column.ColumnIndex == tempCurrentColumnIndex);

        if (newCurrentColumn is null)
        {
            CurrentColumn = Columns.First();
            propertiesSharedData.LayerStackTableCurrentColumnIndex = CurrentColumn.ColumnIndex;
        }
        else
        {
            CurrentColumn = newCurrentColumn;
        }
    }

    private void MoveColumnDown()
    {
        // Stores the position the column will have after the move, for example 2 becoming 3, so
        // that the next rebuild selects the moved column again.
        propertiesSharedData.LayerStackTableCurrentColumnIndex = CurrentColumn.ColumnIndex + 1;

        CurrentColumn?.MoveDown();

        if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.AdvancedPcbLibrary)
        {
            Update();
        }
    }

    /// <summary>
    /// The column arrives as the command parameter and is usually one of the hidden entries in
    /// AvailableColumns.
    /// </summary>
    private void AddColumn(LayerStackTableColumnViewModel column)
    {
        column.IsVisible = true;

        if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.AdvancedPcbLibrary)
        {
            Update();
        }
    }

    /// <summary>
    /// When there is a selection, only the selected columns that allow hiding are hidden; with no
    /// selection, the current column is hidden without that check.
    /// </summary>
    private void DeleteColumn()
    {
        if (SelectedColumns != null && SelectedColumns.Count > 0)
        {
            foreach (var column in SelectedColumns.OfType<LayerStackTableColumnViewModel>())
            {
                if (column.CanHide)
                {
                    column.IsVisible = false;
                }
            }
        }
        else
        {
            CurrentColumn.IsVisible = false;
        }

        // Hiding changes whether the current column can still be hidden or shown, so the flags and
        // the delete button state are refreshed.
        CurrentColumn?.InvalidateCanHideAndCanShow();
        RaisePropertyChanged(nameof(CanDeleteColumn));

        if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.AdvancedPcbLibrary)
        {
            Update();
        }
    }

    private void MoveColumnUp()
    {
        // Mirrors MoveColumnDown: the stored index is set to one position earlier so the column
        // moved up stays selected after a rebuild.
        propertiesSharedData.LayerStackTableCurrentColumnIndex = CurrentColumn.ColumnIndex - 1;

        CurrentColumn?.MoveUp();
        
        RaisePropertyChanged(nameof(CanMoveColumnUp));

        if (propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.AdvancedPcbLibrary)
        {
            Update();
        }
    }
}
