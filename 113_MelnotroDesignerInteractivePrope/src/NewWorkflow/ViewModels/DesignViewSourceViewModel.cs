/*
 * Shows the source of the selected PCB design views as a two-option combo box: this document or a
 * specified document. The chosen option is cached in a field. It is rebuilt from the data objects
 * on construction and on each Update, and becomes null when SelectedItemIsDefined is false.
 * Picking an option writes it to every data object through the shared update strategy. It then
 * raises change notifications and notifies the three view models whose type GUIDs are listed as
 * dependents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.DesignViewSource;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class DesignViewSourceViewModel : PropertyViewModelBase<PcbDesignViewDataObject>, ISimpleComboBoxPropertyViewModel
{
    /// <summary>
    /// These type GUIDs identify the view models refreshed by InvokeNotifyDependentProperties after
    /// the source changes.
    /// </summary>
    private static readonly Guid[] DependentPropertiesIdsStatic =
    [
        typeof(DesignViewSourceDocumentViewModel).GUID,
        typeof(DesignViewDefineAreaViewModel).GUID,
        typeof(DesignViewLayersViewModel).GUID
    ];

    /// <summary>
    /// The options are shared static instances. SetupSelectedItem matches on Option, so a Source
    /// value missing from this list would make First throw.
    /// </summary>
    private static readonly List<ISimpleComboBoxItemPropertyViewModel> ItemsStatic =
    [
        new DesignViewSourceOptionViewModel(Resources.ThisDocument, PcbDesignViewSource.ThisDocument),
        new DesignViewSourceOptionViewModel(Resources.SpecifyDocument, PcbDesignViewSource.SpecifyDocument)
    ];

    private readonly IUpdateStrategy updateStrategy;

    private ISimpleComboBoxItemPropertyViewModel selectedItem;

    public DesignViewSourceViewModel(IReadOnlyList<PcbDesignViewDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;

        // The getter only returns the cached field, so the selection must be computed before any
        // binding reads it.
        SetupSelectedItem();
    }

    public override void Update()
    {
        SetupSelectedItem();

        // An empty property name signals that every property changed, so both SelectedItem and
        // SelectedItemIsDefined are reread.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
        => SimpleComboBoxPropertyViewModelHelper.GetSearchableStrings(this);

    public override string PropAutomationId => "DesignViewSource";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => DependentPropertiesIdsStatic;

    public string Name => null;

    public IList<ISimpleComboBoxItemPropertyViewModel> Items => ItemsStatic;

    public ISimpleComboBoxItemPropertyViewModel SelectedItem
    {
        get => selectedItem;
        set
        {
            // A null from the combo box writes nothing. Reselecting the current option is a no-op,
            // because options are the same static instances and compare by reference.
            if (value == null || value == selectedItem)
            {
                return;
            }

            selectedItem = value;
            
            // The cast holds because Items contains only DesignViewSourceOptionViewModel
            // instances.
            var newOption = ((DesignViewSourceOptionViewModel)value).Option;
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.Source = newOption, PropertyId,
                nameof(PcbDesignViewDataObject.Source));

            OnPropertyChanged(nameof(SelectedItem));
            OnPropertyChanged(nameof(SelectedItemIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool SelectedItemIsDefined
        => GetIsPropertyValueDefined<PcbDesignViewSource>(designView => designView.Source);

    private void SetupSelectedItem()
    {
        // When the objects' sources are not defined as one value, the combo box shows no
        // selection.
        if (!SelectedItemIsDefined)
        {
            selectedItem = null;
            
            return;
        }

        // When the value is defined, the first object's Source stands for all of them and picks
        // the matching option.
        selectedItem = Items.Cast<DesignViewSourceOptionViewModel>()
            .First(sourceOption => sourceOption.Option == FirstObjectUnchecked.Source);
    }
}
