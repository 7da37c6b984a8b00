/*
 * Edits the parameter list of a single library footprint as a grid. Items mirrors the footprint
 * data model's parameters, and the add and delete commands change the model and Items together, so
 * an item's position in Items is used as the model's parameter index. SelectedItems, CurrentItem
 * and ActiveConfirmDelete are set from outside and read by the commands, validation and search.
 * Name validation rejects empty names and names equal, ignoring case, to another item's name.
 * ReleaseDataObjects drops the model and releases the COM objects held by each item.
 */
using Melnotro.Common;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.LibraryFootprint;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.View.SettingsStorageHelpers;
using RT_PCB;
using System.Collections;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class LibraryFootprintParametersViewModel
    : PropertyViewModelBase<PcbLibraryDataObject>, IStorageSettingsSource
{
    private readonly ISettingsService settingsService;
    private readonly string dataObjectTypeName;
    private LibFootprintParameterViewModel? _currentItem;
    private bool _activeConfirmDelete;

    private LibraryFootprintDataModel? _footprintDataModel;
    public ObservableCollectionEx<LibFootprintParameterViewModel> Items { get; } = new();
    public ObservableCollectionEx<LibFootprintParameterViewModel> SelectedItems { get; } = new();

    public LibraryFootprintParametersViewModel(
        IReadOnlyList<PcbLibraryDataObject> dataObjects, ISettingsService settingsService)
        : base(dataObjects)
    {
        // Exactly one document is required; an empty list throws too.
        if (dataObjects.Count != 1)
        {
            throw new ArgumentException("documents cannot be multi-selected");
        }

        this.settingsService = settingsService;
        // Cached so GetStorageSettings can hand it out without touching the data object.
        dataObjectTypeName = FirstObjectUnchecked.GetType().Name;
        _footprintDataModel = FirstObjectUnchecked.FootprintDataModel;
        AddItemCommand = new SimpleCommand(OnAddItem);
        DeleteItemCommand = new SimpleCommand(OnDeleteItems);
        ValidateNameCommand = new RelayCommand<GridCellValidationParameters>(OnValidateName);
        SetupItems();
    }

    public void GetStorageSettings(out ISettingsService settingsServiceOut,  out string dataObjectTypeNameOut)
    {
        settingsServiceOut = settingsService;
        dataObjectTypeNameOut = this.dataObjectTypeName;
    }

    public override void Update()
    {
        SetupItems();
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        foreach (var parameter in Items)
        {
            yield return parameter.Name;
            yield return parameter.Value;
        }

        // Most properties in PropertiesList actually don't support search, but we need a string to
        // be able to return from this method to make this search work, so Add is used which should be there
        // most of the time
        if (!ActiveConfirmDelete)
            yield return Resources.Add;
    }

    public override string PropAutomationId => "LibraryFootprintParameters";

    public override void ReleaseDataObjects()
    {
        // Once this is null, SetupItems returns early and leaves Items as they are.
        _footprintDataModel = null;
        foreach (var item in Items)
        {
            item.ReleaseComObjects();
        }

        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];
    public ICommand AddItemCommand { get; }
    public ICommand DeleteItemCommand { get; }
    public ICommand ValidateNameCommand { get; }

    public LibFootprintParameterViewModel? CurrentItem
    {
        get => _currentItem;
        set => _currentItem = value;
    }

    public bool ActiveConfirmDelete
    {
        get => _activeConfirmDelete;
        set => _activeConfirmDelete = value;
    }

    private void SetupItems()
    {
        if (_footprintDataModel is null)
        {
            return;
        }

        // Rebuilt without per-item change events; Update then raises a single notification for all
        // properties.
        Items.ReplaceAllSuppressChangeEvents(_footprintDataModel.EnumerateParameters().Select(
            p => new LibFootprintParameterViewModel(p, FirstObjectUnchecked)));
    }

    private void OnAddItem()
    {
        // The model parameter is created first, then wrapped in a new item appended to Items.
        var parameter = _footprintDataModel!.AddParameter2();
        Items.Add(new LibFootprintParameterViewModel(parameter, FirstObjectUnchecked));
    }

    private void OnDeleteItems()
    {
        // copy items because deleting will change collection
        var itemsToRemove = SelectedItems.ToList();
        // Each index is looked up in the current Items, after earlier removals, and the model
        // shrinks in step; for items at 1 and 3, removing 1 shifts the other to 2, which IndexOf
        // then returns.
        foreach (var itemToRemove in itemsToRemove)
        {
            var index = Items.IndexOf(itemToRemove);
            // Deleting by position relies on Items having the same order as the model's
            // parameters.
            _footprintDataModel!.DeleteParameter(index);

            Items.RemoveAt(index);
        }
    }

    private void OnValidateName(GridCellValidationParameters validationParameter)
    {
        string? parameterName = validationParameter.Value as string;

        if (string.IsNullOrEmpty(parameterName))
        {
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.FootprintEditor_Parameters_Validation_EmptyName;
            return;
        }

        // This check comes after the empty check, so empty names are rejected even without a
        // current item.
        if (CurrentItem is null)
        {
            throw new InvalidOperationException("CurrentItem must be not null");
        }

        // The edited item itself is excluded, so keeping its name or only changing its case, as
        // "Height" to "HEIGHT", passes; on success IsValid is left as it was.
        if (Items.FirstOrDefault(param => param != CurrentItem && string.Equals(param.Name, parameterName, StringComparison.OrdinalIgnoreCase)) is not null)
        {
            validationParameter.IsValid = false;
            validationParameter.ErrorContent = Resources.FootprintEditor_Parameters_Validation_NameUnique;
        }
    }
}
