/*
 * Drives the pad-feature section of the PCB properties panel for the selected pads, letting the
 * user pick a top and a bottom counter-hole type and then edit that type's size, angle or depth.
 * The constructor fills the shared option list, then reads the first pad's current top and bottom
 * types into the selection fields without writing anything back. Setting a selection writes the
 * type to the pads through the shared update strategy, rebuilds the matching child view model and
 * notifies dependent properties. Child view models receive closures that read and write pad
 * values, and their ValuesChanged events also trigger dependent-property notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Converters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadFeatures;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

/// <summary>
/// One instance serves both sides; the top and bottom halves mirror each other and share the option
/// list, converters and update strategy.
/// </summary>
internal class PadFeaturesViewModel : PropertyViewModelBase<PcbPadDataObject>
{
    public PadFeaturesViewModel(IReadOnlyList<PcbPadDataObject> dataObjects,
        LengthValueConverter lengthFormatter, DegreeValueConverter angleConverter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.angleConverter = angleConverter;
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;

        // The option list must be filled before the two setup calls below, because they look up
        // the current pad feature in it. The same three option objects are offered for both sides.
        CounterHoleFeatureItems.Add(
            new(PadFeatureType.None, this, Resources.None));
        CounterHoleFeatureItems.Add(
            new(PadFeatureType.Countersink, this, Resources.Countersink));
        CounterHoleFeatureItems.Add(
            new(PadFeatureType.Counterbore, this, Resources.Counterbore));

        // These set the backing fields directly rather than the public setters, so building the
        // view model never writes to the pads or raises change notifications.
        SetupSelectedTopCounterHoleOption();
        SetupSelectedBottomCounterHoleOption();
    }

    public override string PropAutomationId => nameof(PadFeatures);

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => DependentPropertyIds;

    /// <summary>
    /// Re-reads the pads after an outside change. An empty property name in a PropertyChanged event
    /// tells WPF bindings that every property changed, so one call refreshes the whole section.
    /// </summary>
    public override void Update()
    {
        SetupSelectedTopCounterHoleOption();
        SetupSelectedBottomCounterHoleOption();

        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Side labels are always yielded, so searching for "top" or "bottom" finds this property even
    /// when no option is selected or the side has no child view model.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.TopSide;
        if (SelectedTopCounterHoleOption != null)
            yield return SelectedTopCounterHoleOption.Name;
        if (TopCounterHoleFeaturesViewModelBase != null)
            foreach (var s in TopCounterHoleFeaturesViewModelBase.GetSearchableStrings())
                yield return s;
        yield return Resources.BottomSide;
        if (SelectedBottomCounterHoleOption != null)
            yield return SelectedBottomCounterHoleOption.Name;
        if (BottomCounterHoleFeaturesViewModelBase != null)
            foreach (var s in BottomCounterHoleFeaturesViewModelBase.GetSearchableStrings())
                yield return s;
    }

    /// <summary>
    /// Enumerable.All returns true for an empty sequence, so with no checked pads the section stays
    /// visible. Otherwise every checked pad's layer ID must equal the literal shown.
    /// </summary>
    protected override bool IsVisibleOverride()
    {
        return DataObjectsChecked.All(p => p.Layer.ID == 74u);
    }

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    public bool TopCounterHoleOptionIsDefined =>
        GetIsPropertyValueDefined(p => p.TopCounterHoleFeature);

    /// <summary>
    /// Holds None, Countersink and Counterbore in that order, added once in the constructor and
    /// never changed afterwards.
    /// </summary>
    public ObservableCollectionEx<CounterHoleOptionViewModel> CounterHoleFeatureItems { get; } = [];

    public CounterHoleOptionViewModel SelectedTopCounterHoleOption
    {
        get => selectedTopCounterHoleOption;
        set
        {
            // Null is ignored, so clearing the selection in the view never writes to the pads and
            // never drops the current child view model.
            if (value == null) return;

            selectedTopCounterHoleOption = value;

            // Writes the chosen type to every unchecked data object before the child view model is
            // rebuilt, so the new child's reader closures already see the new type.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                p => p.TopCounterHoleFeature = selectedTopCounterHoleOption.Model,
                PropertyId, nameof(PcbPadDataObject.TopCounterHoleFeature), false);

            SetupTopCounterHoleFeaturesViewModel();

            OnPropertyChanged(nameof(SelectedTopCounterHoleOption));
            // Raised because the write above can change whether the pads' top feature counts as
            // defined.
            OnPropertyChanged(nameof(TopCounterHoleOptionIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public CounterHoleFeaturesViewModelBase TopCounterHoleFeaturesViewModelBase
    {
        get => topCounterHoleFeaturesViewModelBase;
        private set => Set(ref topCounterHoleFeaturesViewModelBase, value);
    }

    public bool BottomCounterHoleOptionIsDefined =>
        GetIsPropertyValueDefined(p => p.BottomCounterHoleFeature);

    public CounterHoleOptionViewModel SelectedBottomCounterHoleOption
    {
        get => selectedBottomCounterHoleOption;
        set
        {
            if (value == null) return;

            selectedBottomCounterHoleOption = value;

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                p => p.BottomCounterHoleFeature = selectedBottomCounterHoleOption.Model,
                PropertyId, nameof(PcbPadDataObject.BottomCounterHoleFeature), true);

            SetupBottomCounterHoleFeaturesViewModel();

            OnPropertyChanged(nameof(SelectedBottomCounterHoleOption));
            OnPropertyChanged(nameof(BottomCounterHoleOptionIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public CounterHoleFeaturesViewModelBase BottomCounterHoleFeaturesViewModelBase
    {
        get => bottomCounterHoleFeaturesViewModelBase;
        private set => Set(ref bottomCounterHoleFeaturesViewModelBase, value);
    }

    /// <summary>
    /// If the pads' top features are not defined, the selection is cleared without rebuilding the
    /// child. FirstOrDefault yields null when the first pad's feature matches none of the three
    /// options, and the setup call then clears the child too.
    /// </summary>
    private void SetupSelectedTopCounterHoleOption()
    {
        if (!TopCounterHoleOptionIsDefined)
        {
            selectedTopCounterHoleOption = null;
            return;
        }

        selectedTopCounterHoleOption = CounterHoleFeatureItems.FirstOrDefault(f => f.Model == FirstObjectUnchecked.TopCounterHoleFeature);

        SetupTopCounterHoleFeaturesViewModel();
    }

    /// <summary>
    /// Unsubscribes from the old child first, so a replaced child no longer triggers
    /// dependent-property notification.
    /// </summary>
    private void SetupTopCounterHoleFeaturesViewModel()
    {
        if (TopCounterHoleFeaturesViewModelBase != null)
            TopCounterHoleFeaturesViewModelBase.ValuesChanged -= CounterHoleFeaturesViewModelBaseOnValuesChanged;

        if (SelectedTopCounterHoleOption == null || !TopCounterHoleOptionIsDefined)
        {
            TopCounterHoleFeaturesViewModelBase = null;
            return;
        }

        switch (SelectedTopCounterHoleOption.Model)
        {
            case PadFeatureType.None:
                TopCounterHoleFeaturesViewModelBase = null;
                break;
            case PadFeatureType.Countersink:
                // Size values go per pad: each run of the setter takes the next value from the
                // queue, so the values pair with pads in the order the update visits them. The
                // angle is read from the first pad only, and one value is written to all pads.
                TopCounterHoleFeaturesViewModelBase = new CountersinkFeaturesViewModel(this, lengthFormatter, () => FirstObjectUnchecked.MeasurementSystem,
                    () => GetIsPropertyValueDefined(p => p.TopCounterHoleFeatureSize),
                    () => GetDataObjectsValuesUnchecked(p => p.TopCounterHoleFeatureSize),
                    valuesInt => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.TopCounterHoleFeatureSize = valuesInt.Dequeue(), PropertyId, nameof(PcbPadDataObject.TopCounterHoleFeatureSize), true), angleConverter,
                    () => GetIsPropertyValueDefined(p => p.TopCounterHoleFeatureAngle),
                    () => FirstObjectUnchecked.TopCounterHoleFeatureAngle,
                    v => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.TopCounterHoleFeatureAngle = v, PropertyId, nameof(PcbPadDataObject.TopCounterHoleFeatureAngle), true));
                break;
            case PadFeatureType.Counterbore:
                // Both size and depth use per-pad value lists and queues, so pads with different
                // values can keep them. The Countersink branch instead takes an angle converter
                // and a single angle.
                TopCounterHoleFeaturesViewModelBase = new CounterboreFeaturesViewModel(this, lengthFormatter, () => FirstObjectUnchecked.MeasurementSystem,
                    () => GetIsPropertyValueDefined(p => p.TopCounterHoleFeatureSize),
                    () => GetDataObjectsValuesUnchecked(p => p.TopCounterHoleFeatureSize),
                    valuesInt => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.TopCounterHoleFeatureSize = valuesInt.Dequeue(), PropertyId, nameof(PcbPadDataObject.TopCounterHoleFeatureSize), true),
                    () => GetIsPropertyValueDefined(p => p.TopCounterHoleFeatureDepth),
                    () => GetDataObjectsValuesUnchecked(p => p.TopCounterHoleFeatureDepth),
                    valuesInt => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.TopCounterHoleFeatureDepth = valuesInt.Dequeue(), PropertyId, nameof(PcbPadDataObject.TopCounterHoleFeatureDepth), true));
                break;
        }

        // Subscribes only when a child exists. The None case and undefined cases leave the
        // property null.
        if (TopCounterHoleFeaturesViewModelBase != null)
            TopCounterHoleFeaturesViewModelBase.ValuesChanged += CounterHoleFeaturesViewModelBaseOnValuesChanged;
    }

    /// <summary>
    /// Mirrors SetupSelectedTopCounterHoleOption for the bottom side, also writing the field
    /// directly so no pad is modified.
    /// </summary>
    private void SetupSelectedBottomCounterHoleOption()
    {
        if (!BottomCounterHoleOptionIsDefined)
        {
            selectedBottomCounterHoleOption = null;
            return;
        }

        selectedBottomCounterHoleOption = CounterHoleFeatureItems.FirstOrDefault(f => f.Model == FirstObjectUnchecked.BottomCounterHoleFeature);

        SetupBottomCounterHoleFeaturesViewModel();
    }

    /// <summary>
    /// Same shape as the top setup, with every closure bound to the Bottom properties of the pads.
    /// </summary>
    private void SetupBottomCounterHoleFeaturesViewModel()
    {
        if (BottomCounterHoleFeaturesViewModelBase != null)
            BottomCounterHoleFeaturesViewModelBase.ValuesChanged -= CounterHoleFeaturesViewModelBaseOnValuesChanged;

        // A null selection or undefined bottom features leaves no child view model, so the view
        // has nothing to show for the bottom side.
        if (SelectedBottomCounterHoleOption == null || !BottomCounterHoleOptionIsDefined)
        {
            BottomCounterHoleFeaturesViewModelBase = null;
            return;
        }

        switch (SelectedBottomCounterHoleOption.Model)
        {
            case PadFeatureType.None:
                BottomCounterHoleFeaturesViewModelBase = null;
                break;
            case PadFeatureType.Countersink:
                BottomCounterHoleFeaturesViewModelBase = new CountersinkFeaturesViewModel(this, lengthFormatter, () => FirstObjectUnchecked.MeasurementSystem,
                    () => GetIsPropertyValueDefined(p => p.BottomCounterHoleFeatureSize),
                    () => GetDataObjectsValuesUnchecked(p => p.BottomCounterHoleFeatureSize),
                    valuesInt => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.BottomCounterHoleFeatureSize = valuesInt.Dequeue(), PropertyId, nameof(PcbPadDataObject.BottomCounterHoleFeatureSize), true), angleConverter,
                    () => GetIsPropertyValueDefined(p => p.BottomCounterHoleFeatureAngle),
                    () => FirstObjectUnchecked.BottomCounterHoleFeatureAngle,
                    v => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.BottomCounterHoleFeatureAngle = v, PropertyId, nameof(PcbPadDataObject.BottomCounterHoleFeatureAngle), true));
                break;
            case PadFeatureType.Counterbore:
                BottomCounterHoleFeaturesViewModelBase = new CounterboreFeaturesViewModel(this, lengthFormatter, () => FirstObjectUnchecked.MeasurementSystem,
                    () => GetIsPropertyValueDefined(p => p.BottomCounterHoleFeatureSize),
                    () => GetDataObjectsValuesUnchecked(p => p.BottomCounterHoleFeatureSize),
                    valuesInt => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.BottomCounterHoleFeatureSize = valuesInt.Dequeue(), PropertyId, nameof(PcbPadDataObject.BottomCounterHoleFeatureSize), true),
                    () => GetIsPropertyValueDefined(p => p.BottomCounterHoleFeatureDepth),
                    () => GetDataObjectsValuesUnchecked(p => p.BottomCounterHoleFeatureDepth),
                    valuesInt => updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                        p => p.BottomCounterHoleFeatureDepth = valuesInt.Dequeue(), PropertyId, nameof(PcbPadDataObject.BottomCounterHoleFeatureDepth), true));
                break;
        }

        if (BottomCounterHoleFeaturesViewModelBase != null)
            BottomCounterHoleFeaturesViewModelBase.ValuesChanged += CounterHoleFeaturesViewModelBaseOnValuesChanged;
    }

    /// <summary>
    /// Edits inside a child view model notify the same dependent properties as a change of feature
    /// type.
    /// </summary>
    private void CounterHoleFeaturesViewModelBaseOnValuesChanged(object sender, EventArgs e)
    {
        InvokeNotifyDependentProperties();
    }

    private readonly LengthValueConverter lengthFormatter;
    private readonly DegreeValueConverter angleConverter;

    private CounterHoleOptionViewModel selectedTopCounterHoleOption;
    private CounterHoleOptionViewModel selectedBottomCounterHoleOption;

    private CounterHoleFeaturesViewModelBase topCounterHoleFeaturesViewModelBase;
    private CounterHoleFeaturesViewModelBase bottomCounterHoleFeaturesViewModelBase;

    private readonly PcbPropertiesSharedData propertiesSharedData;

    /// <summary>
    /// Copied once from the shared data in the constructor, so a later change to
    /// propertiesSharedData.UpdateStrategy does not reach this instance.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    /// <summary>
    /// The type GUID of PadViaVisualizerViewModel is the only dependent property ID, returned
    /// through DependentPropertiesIds for every instance.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds = [typeof(PadViaVisualizerViewModel).GUID];
}
