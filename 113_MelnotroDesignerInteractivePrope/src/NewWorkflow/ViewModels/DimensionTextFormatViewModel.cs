/*
 * Shows the text format of the selected dimensions as a combo box whose items come from the first
 * object's list of available formats. The selected item is found by matching the first object's
 * current wrapped format value against the items. Choosing an item applies its value to every
 * selected object through the shared update strategy and notifies the suffix, prefix and sample
 * view models. Update rebuilds the items before raising change notifications, so the lookup runs
 * against the current list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Dimension;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertiesViewModel(typeof(DimensionEditor))]
internal class DimensionTextFormatViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleComboBoxPropertyViewModel
{
    private static readonly Guid[] DependentPropertyIds =
    [
        typeof(DimensionSuffixViewModel).GUID,
        typeof(DimensionPrefixViewModel).GUID,
        typeof(DimensionSampleViewModel).GUID
    ];

    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// Filled here only by SetFormatItems, which creates DimensionTextFormatItemViewModel
    /// instances, so the casts in SelectedItem match those items.
    /// </summary>
    private readonly ObservableCollectionEx<ISimpleComboBoxItemPropertyViewModel> itemsObservable = [];

    public DimensionTextFormatViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        SetFormatItems();
    }

    protected override bool IsVisibleOverride()
    {
        if (!GetIsPropertyValueDefined(dimension => dimension.GetDimensionUnit()))
        {
            return false;
        }

        // Same visibility rule as the suffix box: a selection mixing angular and non-angular
        // dimensions hides it.
        if (DataObjectsChecked.Any(dimension => dimension is PcbAngularDimensionDataObject) &&
            !DataObjectsChecked.All(dimension => dimension is PcbAngularDimensionDataObject))
        {
            return false;
        }

        return true;
    }

    public override void Update()
    {
        SetFormatItems();
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        yield return SelectedItem?.Name;
        yield return Properties.Resources.Dimension_Format;
    }

    #region IPropertyViewModelBase members
    public override string? PropAutomationId => "Format";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[]? DependentPropertiesIds => DependentPropertyIds;
    #endregion

    #region ISimpleComboBoxPropertyViewModel members

    public string Name => Properties.Resources.Dimension_Format;

    public IList<ISimpleComboBoxItemPropertyViewModel> Items => itemsObservable;

    public ISimpleComboBoxItemPropertyViewModel SelectedItem
    {
        get
        {
            string? value = GetFromFirstObjectChecked(dimension => dimension?.TextFormat?.WrappedObject);
            // Returns null when no item's Value equals the first object's format string.
            return Items.Cast<DimensionTextFormatItemViewModel>().FirstOrDefault(item => item.Value.Equals(value));
        }

        set
        {
            // A null selection is ignored, so nothing is written and no notification is raised.
            if (value == null)
            {
                return;
            }

            // Every selected object receives the chosen item's wrapped value through
            // SetTextFormat.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.SetTextFormat(((DimensionTextFormatItemViewModel)value).Value), PropertyId, nameof(PcbDimensionDataObject.TextFormat));

            RaisePropertyChanged(nameof(SelectedItem));
            RaisePropertyChanged(nameof(SelectedItemIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool SelectedItemIsDefined => GetIsPropertyValueDefined(dimension => dimension.TextFormat.WrappedObject.ToString());

    #endregion

    /// <summary>
    /// Each item pairs a format's display text with its wrapped value, which SelectedItem compares
    /// against. Only the first object's TextFormats are used; if there is no first object or no
    /// list, null is passed on.
    /// </summary>
    private void SetFormatItems()
    {
        var textFormats = FirstObjectUnchecked?.TextFormats;
        itemsObservable.ReplaceAllSuppressChangeEvents(textFormats?.Select(format => new DimensionTextFormatItemViewModel(format.ToString(), format.WrappedObject)));
    }
}
