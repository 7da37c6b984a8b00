/*
 * Exposes the identifier text of selected 3D bodies as a single-line text box property. The box
 * reads through GetValueString and writes through SetValueString. SetValueString hands the edit
 * for DataObjectsUnchecked to the shared update strategy, then refreshes both the text and its
 * defined flag. The property reports read-only while primitives are locked.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class Body3dIdentifierViewModel : PropertyViewModelBase<Pcb3DBodyDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public Body3dIdentifierViewModel(IReadOnlyList<Pcb3DBodyDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        // Captured once here, so a strategy replaced on the shared data later is not used.
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public string Name => Resources.Identifier;

    public bool ValueIsDefined => GetIsPropertyValueDefined(b => b.Identifier);

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        // Search matches both the label and the current identifier text.
        yield return ValueString;
    }

    public override string PropAutomationId => "Body3DIdentifier";

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    #region ISimpleTextBoxPropertyViewModel implementation
    public string ValueString
    {
        get => GetValueString();
        set => SetValueString(value);
    }

    public bool IsMultiline => false;

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }
    #endregion

    protected string GetValueString()
    {
        return GetFromFirstObjectChecked(primitive => primitive.Identifier);
    }

    protected void SetValueString(string valueString)
    {
        // The member name passed here is "Identifier", the data object's property, not
        // "ValueString", the view-model property.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => { p.Identifier = valueString; }, PropertyId, nameof(Pcb3DBodyDataObject.Identifier));

        OnPropertyChanged(nameof(ValueString));
        // ValueIsDefined is raised as well, since writing one identifier to all objects can change
        // whether the selection agrees.
        OnPropertyChanged(nameof(ValueIsDefined));
    }
}
