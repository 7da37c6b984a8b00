/*
 * Edits the arrow line width of PCB dimensions as a length. For objects that are
 * PcbOriginalDimensionDataObject, LineWidth stands in for ArrowLineWidth in the read, the defined
 * check and the write. Display formats the first object's width in that object's measurement
 * system. Parsing interprets the text in the first object's measurement system and returns a queue
 * of per-object values, consumed in order by the update. Invalid text throws ValidationException
 * before any change.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class DimensionArrowLineWidthViewModel : PropertyViewModelBase<PcbDimensionDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;

    private readonly LengthValueConverter lengthFormatter;

    public DimensionArrowLineWidthViewModel(IReadOnlyList<PcbDimensionDataObject> dataObjects, LengthValueConverter lengthFormatter,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.lengthFormatter = lengthFormatter;
    }

    public override void Update() => RaisePropertyChanged(string.Empty);

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }

    public override string PropAutomationId => "ArrowLineWidth";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    public string Name => Resources.Dimension_ArrowLineWidth;

    public string ValueString { get => GetValueString(); set => SetValueString(value); }
    
    /// <summary>
    /// Widths are compared as int, using the same per-type choice of field as reading and writing.
    /// </summary>
    public bool ValueIsDefined => GetIsPropertyValueDefined<int>(dimension => 
        dimension is PcbOriginalDimensionDataObject originalDimension ? originalDimension.LineWidth : dimension.ArrowLineWidth);
    
    public bool IsMultiline => false;

    /// <summary>
    /// The first object's own measurement system drives how the width is formatted.
    /// </summary>
    private string GetValueString()
        => GetFromFirstObjectChecked(dimension => dimension is PcbOriginalDimensionDataObject originalDimension
            ? (string)lengthFormatter.Convert(originalDimension.LineWidth, dimension.MeasurementSystem)
            : (string)lengthFormatter.Convert(dimension.ArrowLineWidth, dimension.MeasurementSystem));

    private void SetValueString(string valueString)
    {
        // The first object's measurement system is applied to the text for every object. Each
        // object's current width, chosen by type, is passed so the converter can build one value
        // per object.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(dimension =>
                    dimension is PcbOriginalDimensionDataObject originalDimension ? originalDimension.LineWidth : dimension.ArrowLineWidth),
                out var values, out var conversionErrorText))
        {
            throw new ValidationException(conversionErrorText);
        }

        // Both branches dequeue exactly once, which keeps the queue aligned with the object order.
        // Skipping a dequeue would shift every later value onto the wrong object.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, dimension =>
            {
                if (dimension is PcbOriginalDimensionDataObject originalDimension)
                {
                    originalDimension.LineWidth = values.Dequeue();
                    return;
                }

                dimension.ArrowLineWidth = values.Dequeue();
            }, PropertyId,
            nameof(PcbDimensionDataObject.ArrowLineWidth));

        // After the write, the text, the defined flag and any dependents are refreshed in turn.
        OnPropertyChanged(nameof(ValueString));
        OnPropertyChanged(nameof(ValueIsDefined));
        InvokeNotifyDependentProperties();
    }
}
