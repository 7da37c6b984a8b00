/*
 * Edits the bend angle of exactly one selected bend as a single-line text box row. The getter
 * formats BendAngle with SmartNumericDoubleConverter. The setter parses the text, writes the value
 * through the shared update strategy and raises change notifications. Because the constructor
 * rejects any other selection size, the first object is always the only one.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BendAngleViewModel : PropertyViewModelBase<PcbBendDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;
    private readonly SmartNumericDoubleConverter doubleConverter;

    public BendAngleViewModel(IReadOnlyList<PcbBendDataObject> dataObjects, SmartNumericDoubleConverter doubleConverter,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        this.doubleConverter = doubleConverter;

        // The base constructor has already run when this throws. An empty list is rejected as well
        // as a multiselection.
        if (dataObjects.Count != 1)
        {
            throw new ArgumentException("Bend cannot be multiselected");
        }
    }

    public override void Update()
    {
        RaisePropertyChanged(String.Empty);
    }
    
    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }
    
    public override string PropAutomationId => "BendAngle";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }
    
    public override Guid[] DependentPropertiesIds => [];

    public string Name => Resources.Bend_BendAngle;
    
    public string ValueString
    {
        get => GetValueString();
        set
        {
            SetValueString(value);
        }
    }
    
    /// <summary>
    /// Always true, because a single bend has exactly one angle to show.
    /// </summary>
    public bool ValueIsDefined => true;
    
    public bool IsMultiline => false;

    private string GetValueString()
    {
        return GetFromFirstObjectChecked(dimension => (string)doubleConverter.Convert(dimension.BendAngle, null));
    }

    private void SetValueString(string valueString)
    {

        // The bend's current angle is given to the converter along with the text. A failed parse
        // throws before any write, so the bend keeps its angle.
        if (!doubleConverter.TryConvertBack(valueString, FirstObjectUnchecked.BendAngle, out double value, out string error))
        {
            throw new ValidationException(error);
        }

        // Only one parsed value is applied, which matches the single bend in DataObjectsUnchecked.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => { dimension.BendAngle = value;}, PropertyId, nameof(PcbBendDataObject.BendAngle));
        OnPropertyChanged(nameof(ValueIsDefined));
        OnPropertyChanged(nameof(ValueString));
        // Dependent properties are notified only after the new angle has been written.
        InvokeNotifyDependentProperties();
    }
}
