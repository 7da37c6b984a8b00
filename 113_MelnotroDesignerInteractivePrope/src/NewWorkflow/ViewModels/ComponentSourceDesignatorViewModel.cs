/*
 * Edits the source designator text of the selected PCB components as a single-line text box
 * labelled with the Designator resource. The getter reads SourceDesignator through the base
 * helper. The setter hands the new value to the shared update strategy, which writes it to each
 * object in DataObjectsUnchecked before the value, its defined flag and any dependents are
 * notified. Read-only state follows the shared IsLockPrimitive flag, and Update refreshes every
 * binding at once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ComponentSourceDesignatorViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public ComponentSourceDesignatorViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) :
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
        yield return ValueString;
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    public override string PropAutomationId => "ComponentSourceDesignator";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    public string Name => Resources.Designator;

    public string ValueString
    {
        get => GetFromFirstObjectChecked(f => f.SourceDesignator);

        set
        {
            // The strategy receives the data-object property name SourceDesignator together with
            // PropertyId, rather than the view-model name ValueString.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.SourceDesignator = value, PropertyId, nameof(PcbComponentDataObject.SourceDesignator));
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined => GetIsPropertyValueDefined(component => component.SourceDesignator);

    /// <summary>
    /// The constant false keeps this designator field on one line, unlike the description entry.
    /// </summary>
    public bool IsMultiline => false;
}
