/*
 * Shows a dimension's start point as two length text boxes in the dimension editor, with X as
 * Value0 and Y as Value1. The getters format the first object's coordinate through the length
 * converter in that object's measurement system. The setters parse the typed text into a queue of
 * integers, write them through the shared update strategy, and then raise change notifications. A
 * parse failure becomes a ValidationException before any object is changed.
 */
using System;
using System.Collections.Generic;

using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertiesViewModel(typeof(DimensionEditor))]
internal class DimensionStartPointViewModel : PropertyViewModelBase<PcbOriginalDimensionDataObject>, ISimpleDoubleTextBoxPropertyViewModel
{
    /// <summary>
    /// Taken from the shared properties data in the constructor; every coordinate write in this
    /// class goes through it.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;

    public DimensionStartPointViewModel(IReadOnlyList<PcbOriginalDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) :
        base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.lengthFormatter = lengthFormatter;
    }

    public override void Update()
    {
        // An empty property name asks listeners to re-read every property, so both coordinates,
        // their defined flags and the name refresh together.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        yield return Value0;
        yield return Value1;
        yield return Name;
    }

    #region IPropertyViewModelBase members
    public override string? PropAutomationId => "StartPoint";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    /// <summary>
    /// The start point declares no dependent properties.
    /// </summary>
    public override Guid[] DependentPropertiesIds => [];
    #endregion

    #region ISimpleDoubleTextBoxPropertyViewModel members
    public string Name => Properties.Resources.Dimension_StartPoint;

    public string? Value0
    {
        get => GetValue0String();
        set
        {
            SetValue0String(value);
        }
    }

    public bool Value0IsDefined => GetIsPropertyValueDefined(dimension => dimension.X);

    public string? Value1
    {
        get => GetValue1String();
        set
        {
            SetValue1String(value);
        }
    }

    public bool Value1IsDefined => GetIsPropertyValueDefined(dimension => dimension.Y);

    public string? PropAutomationId0 => "StartPointX";
    public string? PropAutomationId1 => "StartPointY";
    public bool IsValue1Enabled => true;
    #endregion

    private string GetValue0String()
    {
        // Shows the first object's X, formatted in that object's own measurement system.
        return GetFromFirstObjectChecked(x => (string)lengthFormatter.Convert(x.X, x.MeasurementSystem));
    }

    private void SetValue0String(string? valueString)
    {
        // The text is parsed in the first object's measurement system, with the current X of every
        // selected object passed alongside, and the result is a queue of integers. On failure the
        // error message is thrown as a ValidationException, so no object is changed.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(dimension => dimension.X), out Queue<int> values, out string errorMessage))
        {
            throw new ValidationException(errorMessage);
        }

        // Each call of the lambda dequeues the next value, so values are matched to objects in the
        // order the strategy visits DataObjectsUnchecked.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.X = values.Dequeue(), PropertyId, nameof(PcbOriginalDimensionDataObject.X));

        // Raised after the write so bound controls read the updated X and its defined flag.
        OnPropertyChanged(nameof(Value0));
        OnPropertyChanged(nameof(Value0IsDefined));
        InvokeNotifyDependentProperties();
    }

    private string GetValue1String()
    {
        return GetFromFirstObjectChecked(x => (string)lengthFormatter.Convert(x.Y, x.MeasurementSystem));
    }

    private void SetValue1String(string? valueString)
    {
        // Same parsing as for X, but the current Y values are passed along instead.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(dimension => dimension.Y), out Queue<int> values, out string errorMessage))
        {
            throw new ValidationException(errorMessage);
        }

        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension => dimension.Y = values.Dequeue(), PropertyId, nameof(PcbOriginalDimensionDataObject.Y));

        OnPropertyChanged(nameof(Value1));
        OnPropertyChanged(nameof(Value1IsDefined));
        InvokeNotifyDependentProperties();
    }
}
