/*
 * Exposes the sphere radius and model standoff height of the selected 3D body objects as editable
 * length strings, plus commands that step the standoff height down or up. Getters format the first
 * object's value in the current measurement system. Setters build a queue with one value per
 * object from the entered text and the current per-object values, then pass a lambda to the base
 * update strategy that dequeues the next value each time it runs. Each update then raises
 * notifications for both the string and its defined flag.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Controls.Wpf;
using System.Windows.Input;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Body3dModelTypes;

internal class ModelTypeSphereViewModel : ModelTypeContainerViewModel
{
    public ModelTypeSphereViewModel(Body3dModelTypesViewModel owner, SmartNumericDoubleConverter doubleConverter,
        LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData)
        : base(owner, doubleConverter, lengthFormatter, propertiesSharedData)
    {
        OnDecreaseModelStandoffHeightCommand = new SimpleCommand(OnDecreaseModelStandoffHeight);
        OnIncreaseModelStandoffHeightCommand = new SimpleCommand(OnIncreaseModelStandoffHeight);
    }

    /// <summary>
    /// Yields both the labels and the current formatted values, so a search can match either.
    /// </summary>
    public override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Body3d_SphereRadius;
        yield return Resources.Body3d_ModelStandoffHeight;
        yield return SphereRadiusString;
        yield return ModelStandoffHeightString;
    }

    public string SphereRadiusString
    {
        get { return lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.SphereRadius), MeasurementSystem); }
        set
        {
            var valuesNum = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(b => b.SphereRadius));
            // Each call of the lambda takes the next queued value, so the queue order must match
            // the order in which the strategy visits the objects.
            UpdateWithStrategy(body3d => body3d.SphereRadius = valuesNum.Dequeue(), nameof(Pcb3DBodyDataObject.SphereRadius));
            RaisePropertyChanged(nameof(SphereRadiusString));
            // The defined flag can change along with the value, so the view is told about it too.
            RaisePropertyChanged(nameof(IsDefinedSphereRadius));
        }
    }

    public bool IsDefinedSphereRadius => GetIsPropertyValueDefined(body3d => body3d.SphereRadius);

    public string ModelStandoffHeightString
    {
        get { return lengthFormatter.Convert(GetFromFirstObjectChecked(first => first.ModelStandoffHeight), MeasurementSystem); }
        set
        {
            var values = GetLengthNumericValue(value, GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight));
            SetModelStandoffHeight(values);
        }
    }

    /// <summary>
    /// A new value is built on each read, so the step follows the current measurement system: one
    /// millimetre in metric, otherwise one mil, both in internal units.
    /// </summary>
    private SmartNumericValue<int> StandoffHeightIncrement => new(
        MeasurementSystem == Melnotro.Designer.InteractiveProperties.Contracts.MeasurementSystem.Metric ? OneMMInInternalUnits : OneMilInInternalUnits);

    public ICommand OnDecreaseModelStandoffHeightCommand { get; }
    public ICommand OnIncreaseModelStandoffHeightCommand { get; }

    public bool IsDefinedModelStandoffHeight => GetIsPropertyValueDefined(body3d => body3d.ModelStandoffHeight);

    private void OnDecreaseModelStandoffHeight()
    {
        // Every object is stepped from its own height, so mixed values keep their differences; in
        // metric, heights of 10 mm and 12 mm become 9 mm and 11 mm.
        SetModelStandoffHeight(GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight - (int)StandoffHeightIncrement));
    }

    private void OnIncreaseModelStandoffHeight()
    {
        SetModelStandoffHeight(GetDataObjectsValuesUnchecked(b => b.ModelStandoffHeight + (int)StandoffHeightIncrement));
    }

    /// <summary>
    /// Shared by the setter and both commands; it empties the queue, so each queue is used for one
    /// update only.
    /// </summary>
    private void SetModelStandoffHeight(Queue<int> values)
    {
        UpdateWithStrategy(body3d => body3d.ModelStandoffHeight = values.Dequeue(), nameof(Pcb3DBodyDataObject.ModelStandoffHeight));
        RaisePropertyChanged(nameof(ModelStandoffHeightString));
        RaisePropertyChanged(nameof(IsDefinedModelStandoffHeight));
    }
}
