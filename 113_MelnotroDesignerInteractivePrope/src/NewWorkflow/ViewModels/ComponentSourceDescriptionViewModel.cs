/*
 * Edits the source description text of the selected PCB components through the simple text box
 * contract, as a multiline field labelled with the Description resource. Reads use the base helper
 * on SourceDescription. Writes go through the shared update strategy over every data object and
 * are followed by change notifications. The field becomes read-only while the shared
 * IsLockPrimitive flag is set.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ComponentSourceDescriptionViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public ComponentSourceDescriptionViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) :
        base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        // Both the label and the current description text are offered to search.
        yield return ValueString;
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    public override string PropAutomationId => "ComponentDescription";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    public string Name => Resources.Description;

    public string ValueString
    {
        get => GetFromFirstObjectChecked(f => f.SourceDescription);

        set
        {
            // The data-object property name, not ValueString, is passed to the strategy.
            // ValueIsDefined is re-raised after the write because the value just set can change
            // it.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.SourceDescription = value, PropertyId, nameof(PcbComponentDataObject.SourceDescription));
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.SourceDescription);

    /// <summary>
    /// The constant true selects the multiline form of the shared text box contract.
    /// </summary>
    public bool IsMultiline => true;
}
