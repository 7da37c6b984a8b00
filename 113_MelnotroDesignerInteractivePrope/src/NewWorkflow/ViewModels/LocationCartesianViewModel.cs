/*
 * Exposes the Cartesian X and Y location of one or more PCB primitives as editable text for the
 * properties view. Getters format a coordinate with the length converter in the first checked
 * object's measurement system. Setters parse the text back against every object's current value,
 * write the results through the shared update strategy, then raise change notices for the value
 * and its defined flag. The view is visible when any checked object reports Cartesian coordinates
 * available, and its label, grid name and formatted values feed property search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class LocationCartesianViewModel : PropertyViewModelBase<IPcbPrimitiveWithLocationCartesian>
{
    private readonly LengthValueConverter lengthFormatter;
    /// <summary>
    /// Taken from the shared properties data in the constructor; both setters write through it.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public LocationCartesianViewModel(
        IReadOnlyList<IPcbPrimitiveWithLocationCartesian> dataObjects,
        LengthValueConverter lengthFormatter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override Guid[] DependentPropertiesIds => [];

    public override void Update()
    {
        // An empty property name tells data bindings that every property changed, so all values
        // and defined flags are read again.
        OnPropertyChanged(string.Empty);
    }

    public override string PropAutomationId => "LocationCartesian";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    protected override bool IsVisibleOverride()
    {
        // False when there are no checked objects.
        return DataObjectsChecked.Any(component => component.CartesianCoordAvailable);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.XAndY;
        yield return GridName;
        yield return CartesianXString;
        yield return CartesianYString;
    }

    #region Properties

    public string GridName => GetFromFirstObjectChecked(f => f.GridName);

    public bool CartesianXStringIsDefined => GetIsPropertyValueDefined(o => o.CartesianX);

    public string CartesianXString
    {
        get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.CartesianX, f.MeasurementSystem));
        set
        {
            // Parsing uses the first object's measurement system for all objects, and each
            // object's current X is passed in so the result is a queue of per-object values; a
            // parse failure becomes a ValidationException carrying the converter's message, and
            // nothing is written.
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.CartesianX), out var valuesInt, out var errorMessage))
                throw new ValidationException(errorMessage);
            // Each call of the lambda dequeues the next value, so the queue's order must match the
            // order in which the strategy visits DataObjectsUnchecked.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.CartesianX = valuesInt.Dequeue(), PropertyId, nameof(IPcbPrimitiveWithLocationCartesian.CartesianX));
            OnPropertyChanged(nameof(CartesianXString));
            // The defined flag is raised as well, because the write can change it.
            OnPropertyChanged(nameof(CartesianXStringIsDefined));
        }
    }

    public bool CartesianYStringIsDefined => GetIsPropertyValueDefined(o => o.CartesianY);

    public string CartesianYString
    {
        get => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.CartesianY, f.MeasurementSystem));
        set
        {
            if (!lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(p => p.CartesianY), out var valuesInt, out var errorMessage))
                throw new ValidationException(errorMessage);
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.CartesianY = valuesInt.Dequeue(), PropertyId, nameof(IPcbPrimitiveWithLocationCartesian.CartesianY));
            OnPropertyChanged(nameof(CartesianYString));
            OnPropertyChanged(nameof(CartesianYStringIsDefined));
        }
    }

    #endregion
}
