/*
 * Shows the text suffix of the selected dimensions as a single-line text box. The getter shows the
 * first object's suffix. The setter writes the same string to every selected object through the
 * shared update strategy, then asks the text format and sample view models to refresh. The box is
 * hidden when the unit is not defined or when the selection mixes angular and other dimensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertiesViewModel(typeof(DimensionEditor))]
internal class DimensionSuffixViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
{
    /// <summary>
    /// These view models are refreshed through InvokeNotifyDependentProperties after every suffix
    /// write.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds =
    [
        typeof(DimensionTextFormatViewModel).GUID,
        typeof(DimensionSampleViewModel).GUID
    ];

    private readonly IUpdateStrategy updateStrategy;

    public DimensionSuffixViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) :
        base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    protected override bool IsVisibleOverride()
    {
        if (!GetIsPropertyValueDefined(dimension => dimension.GetDimensionUnit()))
        {
            return false;
        }

        // Angular dimensions must be all or none. With two linear and one angular dimension
        // selected, Any is true and All is false, so the box is hidden; a selection that is all
        // angular or has no angular dimension stays visible.
        if (DataObjectsChecked.Any(dimension => dimension is PcbAngularDimensionDataObject) &&
        !DataObjectsChecked.All(dimension => dimension is PcbAngularDimensionDataObject))
        {
            return false;
        }

        return true;
    }

    public override void Update()
    {
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }

    #region IPropertyViewModelBase members

    public override string? PropAutomationId => "Suffix";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[]? DependentPropertiesIds => DependentPropertyIds;
    #endregion

    #region ISimpleTextBoxPropertyViewModel members
    public string Name => Properties.Resources.Dimension_Suffix;

    public string? ValueString
    {
        get => GetFromFirstObjectChecked(dimension => dimension.TextSuffix);
        set
        {
            // The same value, including null, is assigned to every selected object; nothing is
            // parsed or validated here.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.TextSuffix = value, PropertyId, nameof(PcbDimensionDataObject.TextSuffix));

            // Raised after the write so the box re-reads the suffix, which is now the same on
            // every object.
            RaisePropertyChanged(nameof(ValueIsDefined));
            RaisePropertyChanged(nameof(ValueString));
            InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined => GetIsPropertyValueDefined(dimension => dimension.TextSuffix);

    public bool IsMultiline => false;
    #endregion
}
