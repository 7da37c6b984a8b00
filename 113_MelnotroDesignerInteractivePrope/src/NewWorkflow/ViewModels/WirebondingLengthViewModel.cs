/*
 * Shows the 2D and 3D lengths of the selected PCB tracks as a two-value text box property. The 2D
 * value is editable: the entered text is parsed by the length converter into one integer per
 * track, written through the shared update strategy, and then change notifications are raised. The
 * 3D value is display only. Read-only state follows the shared lock flag, and visibility requires
 * every track to be a wirebond.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Resources = Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties.Resources;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class WirebondingLengthViewModel : PropertyViewModelBase<PcbTrackDataObject>, ISimpleDoubleTextBoxPropertyViewModel
{
    private readonly LengthValueConverter _lengthFormatter;
    private readonly PcbPropertiesSharedData _propertiesSharedData;
    private readonly IUpdateStrategy _updateStrategy;

    public WirebondingLengthViewModel(IReadOnlyList<PcbTrackDataObject> dataObjects, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        _lengthFormatter = lengthFormatter;
        _propertiesSharedData = propertiesSharedData;
        _updateStrategy = _propertiesSharedData.UpdateStrategy;
    }

    #region IPropertyViewModelBase Implementation

    public override string PropAutomationId => "WirebondingLength";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    /// <summary>
    /// An empty property name signals that all bound properties changed, so every value and flag is
    /// re-read.
    /// </summary>
    public override void Update() => OnPropertyChanged(string.Empty);

    #endregion

    #region ISimpleDoubleTextBoxPropertyViewModel Implementation
    
    public string Name => Resources.Length2D3D;

    public string Value0
    {
        // Displays the first track's length, formatted in that track's own measurement system.
        get => GetFromFirstObjectChecked(f => (string)_lengthFormatter.Convert(f.Length, f.MeasurementSystem));
        set
        {
            // The current lengths of all tracks are passed in, and one parsed value comes back per
            // track; on failure the converter's message is raised as a validation error before
            // anything is written.
            if (!_lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem, GetDataObjectsValuesUnchecked(t => t.Length), out Queue<int> valuesInt, out string errorString))
            {
                throw new ValidationException(errorString);
            }

            // Each track dequeues the next value, so the queue order must match the order of the
            // data objects.
            _updateStrategy.ExecuteUpdate(DataObjectsUnchecked, track => track.Length = valuesInt.Dequeue(), PropertyId, nameof(PcbTrackDataObject.Length), true);

            OnPropertyChanged(nameof(Value0));
            OnPropertyChanged(nameof(Value0IsDefined));
            
            // Lengths are changed, so dependent properties are told to refresh.
            InvokeNotifyDependentProperties();
        }
    }

    public bool Value0IsDefined => GetIsPropertyValueDefined(track => track.Length);
    
    public string Value1
    {
        get => GetFromFirstObjectChecked(f => (string)_lengthFormatter.Convert(f.Length3D, f.MeasurementSystem));
        set => throw new NotSupportedException(); // Not supported, because this is a readonly value
    }

    public bool Value1IsDefined => GetIsPropertyValueDefined(track => track.Length3D);
    
    protected override bool IsReadOnlyOverride() => _propertiesSharedData.IsLockPrimitive;

    public string PropAutomationId0 => "Length2D";

    public string PropAutomationId1 => "Length3D";

    public bool IsValue1Enabled => false; // Always disabled / readonly (hide copy button)
 
    /// <summary>
    /// With no tracks selected, All returns true, so the property stays visible.
    /// </summary>
    protected override bool IsVisibleOverride() => DataObjectsChecked.All(track => track.Wirebond);

    protected override IEnumerable<string> GetSearchableStrings() => SimpleDoubleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);

    #endregion
}
