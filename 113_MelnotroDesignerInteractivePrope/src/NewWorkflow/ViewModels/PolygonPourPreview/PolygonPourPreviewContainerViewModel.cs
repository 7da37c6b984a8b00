/*
 * Base view model for polygon pour preview panels that work over a list of pourable polygon data
 * objects. The constructor keeps the length and area converters and the shared data, and takes the
 * update strategy from that shared data. Subclasses apply edits through UpdateWithStrategy, which
 * passes every data object and the action to that strategy. Subclasses also parse typed text with
 * the converters, which throw ValidationException when the text is rejected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PolygonPourPreview;

internal abstract class PolygonPourPreviewContainerViewModel<TDataObject>
    : ViewModelBase<TDataObject>, IPolygonPourPreviewContainerViewModel
    where TDataObject : class, IPourablePolygonDataObject
{
    protected readonly LengthValueConverter lengthFormatter;
    protected readonly SquareMilsValueConverter squareMilsFormatter;
    protected readonly PcbPropertiesSharedData propertiesSharedData;
    protected readonly IUpdateStrategy updateStrategy;
    
    private string searchText;

    public abstract IEnumerable<string> GetSearchableStrings();

    protected PolygonPourPreviewContainerViewModel(IPropertyViewModelBase owner, 
        IReadOnlyList<TDataObject> dataObjects, 
        LengthValueConverter lengthFormatter, 
        SquareMilsValueConverter squareMilsFormatter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        Owner = owner;

        this.lengthFormatter = lengthFormatter;
        this.squareMilsFormatter = squareMilsFormatter;
        this.propertiesSharedData = propertiesSharedData;

        // The strategy is read once here into a readonly field, so replacing it on the shared data
        // later does not reach this instance.
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public string SearchText
    {
        get => searchText;
        set => Set(ref searchText, value);
    }

    /// <summary>
    /// Both converters read this value, so text is parsed in the first data object's measurement
    /// system.
    /// </summary>
    public MeasurementSystem MeasurementSystem => GetFromFirstObjectChecked(first => first.MeasurementSystem);

    public IPropertyViewModelBase Owner { get; }

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public bool IsPolygonArcPourDisabled => 
        !PcbHelper.IsPolygonArcPourAvailable();

    protected void UpdateWithStrategy(
        Action<TDataObject> action,
        string analyticsPropName)
    {
        // When there is no owner, Guid.Empty is sent as the property id.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, action, Owner?.PropertyId ?? Guid.Empty, analyticsPropName);
    }    
    
    protected Queue<int> GetLengthNumericValue(
        string stringValue, 
        IReadOnlyCollection<int> currentValues)
    {
        Queue<int> lengthParam;
        // A failed conversion is turned into a ValidationException that carries the converter's
        // message, so callers never receive an unusable queue.
        if (!lengthFormatter.TryConvertBack(stringValue, MeasurementSystem, currentValues, out lengthParam, out var errMsg))
        {
            throw new ValidationException(errMsg);
        }
        
        return lengthParam;
    }

    protected double GetAreaSquareMilsNumericValue(
        string stringValue,
        double smartNumericParam)
    {
        double val;
        if (!squareMilsFormatter.TryConvertBack(stringValue, MeasurementSystem, out val, out var errMsg))
        {
            throw new ValidationException(errMsg);
        }

        return val;
    }

    /// <summary>
    /// Explicit implementation forwards interface callers to the base notification method for a
    /// named property.
    /// </summary>
    void IPolygonPourPreviewContainerViewModel.RaisePropertyChanged(string propName)
    {
        RaisePropertyChanged(propName);
    }
}
