/*
 * Presents the via-dragging options of one or more via-dragging process data objects as bindable
 * properties. Getters read their values through GetFromFirstObjectChecked. Setters pass the new
 * value to every object in DataObjectsUnchecked through the update strategy taken from the shared
 * properties data, then raise a change notification. Update refreshes every bound property at
 * once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class RoutingViaDraggingOptionsViewModel : PropertyViewModelBase<PcbViaDraggingInteractiveProcessDataObject>
{
    private readonly IUpdateStrategy updateStrategy;

    public RoutingViaDraggingOptionsViewModel(IReadOnlyList<PcbViaDraggingInteractiveProcessDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override string PropAutomationId => "RoutingViaDraggingOptions";
        
    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    #region UpdateMethods

    public override void Update()
    {
        // An empty property name tells bindings that all properties changed, so every getter is
        // read again.
        OnPropertyChanged(string.Empty);
    }

    #endregion UpdateMethods

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.AllowViaPushing;

        // The keep-coupled texts, including its shortcut text, are searchable only while that
        // option is visible, that is, for a differential pair.
        if (IsKeepCoupledVisible)
        {
            yield return Resources.KeepCoupled;
            yield return Resources.Shortcut_KeepCoupled;
        }
    }

    public bool KeepCoupled
    {
        get => GetFromFirstObjectChecked(r => r.KeepCoupled);
        set
        {
            // The update carries this view model's PropertyId and the property name. The
            // notification comes after the update so that the getter reads the stored value.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.KeepCoupled = value, PropertyId, nameof(KeepCoupled));
            OnPropertyChanged(nameof(KeepCoupled));
        }
    }

    public bool AllowViaPushing
    {
        get => GetFromFirstObjectChecked(r => r.AllowViaPushing);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, r => r.AllowViaPushing = value, PropertyId, nameof(AllowViaPushing));
            OnPropertyChanged(nameof(AllowViaPushing));
        }
    }

    /// <summary>
    /// This getter depends only on IsDiffPair, not on KeepCoupled itself.
    /// </summary>
    public bool IsKeepCoupledVisible => GetFromFirstObjectChecked(r => r.IsDiffPair);
}
