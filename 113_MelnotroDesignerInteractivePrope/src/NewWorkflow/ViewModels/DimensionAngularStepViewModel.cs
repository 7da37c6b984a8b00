/*
 * Edits the angle step of radial dimensions as text. The getter formats the first object's
 * AngleStep with the numeric double converter. The setter parses the text against the current
 * AngleStep of all objects. This yields a queue of values that the update consumes one per object,
 * in the order of DataObjectsUnchecked. A parse failure throws ValidationException before anything
 * is written.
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

internal class DimensionAngularStepViewModel : PropertyViewModelBase<PcbRadialDimensionDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;

    private readonly SmartNumericDoubleConverter doubleConverter;

    public DimensionAngularStepViewModel(IReadOnlyList<PcbRadialDimensionDataObject> dataObjects,
        SmartNumericDoubleConverter doubleConverter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.doubleConverter = doubleConverter;
    }

    public string Name => Resources.Dimension_AngularStep;

    public string ValueString { get => GetValueString(); set => SetValueString(value); }

    /// <summary>
    /// Checks AngleStep as a double across all data objects.
    /// </summary>
    public bool ValueIsDefined => GetIsPropertyValueDefined<double>(dimension => dimension.AngleStep);

    /// <summary>
    /// Raising a change with an empty name refreshes every binding of this row at once.
    /// </summary>
    public override void Update() => RaisePropertyChanged(string.Empty);

    public bool IsMultiline => false;

    /// <summary>
    /// The formatted value and the label are both offered to the property search.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return ValueString;
        yield return Name;
    }

    public override string PropAutomationId => "AngularStep";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    private string GetValueString()
        => GetFromFirstObjectChecked(dimension => (string)doubleConverter.Convert(dimension.AngleStep, null));

    private void SetValueString(string valueString)
    {
        // The current values of all objects go to the converter with the typed text. Its output
        // queue must hold at least one entry per object, because the update lambda dequeues once
        // for each.
        if (!doubleConverter.TryConvertBack(valueString,
                GetDataObjectsValuesUnchecked(d => d.AngleStep), out var values,
                out var conversionErrorText))
        {
            // The exception carries the converter's message, and no data object has been changed
            // at this point.
            throw new ValidationException(conversionErrorText);
        }

        // Dequeue order ties each converted value to its object, so this must iterate objects in
        // the same order as GetDataObjectsValuesUnchecked.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.AngleStep = values.Dequeue(), PropertyId,
            nameof(PcbRadialDimensionDataObject.AngleStep));

        OnPropertyChanged(nameof(ValueIsDefined));
        OnPropertyChanged(nameof(ValueString));
        InvokeNotifyDependentProperties();
    }
}
