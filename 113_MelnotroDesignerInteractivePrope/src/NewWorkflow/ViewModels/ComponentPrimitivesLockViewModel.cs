/*
 * Exposes two boolean lock flags, LockPrimitives and LockStrings, of the selected PCB components
 * as one property-panel entry. Reads go through the base-class helpers over the data objects
 * passed in. Writes go to the update strategy taken from the shared data, which applies the change
 * to every object in DataObjectsUnchecked. The entry turns read-only whenever the shared
 * IsLockPrimitive flag is set. Update re-raises change notification for every binding at once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ComponentPrimitivesLockViewModel : PropertyViewModelBase<PcbComponentDataObject>
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// The strategy is captured once in the constructor, so a strategy swapped into the shared data
    /// later is not seen by this instance.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public ComponentPrimitivesLockViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        // An empty property name tells WPF bindings that any property may have changed, so both
        // flags and both defined states are read again.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Primitives;
        yield return Resources.Strings;
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    public override string PropAutomationId => "ComponentPrimitivesLock";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    public bool LockPrimitives
    {
        get => GetFromFirstObjectChecked(f => f.LockPrimitives);

        set
        {
            // After the strategy writes the value to every object, the defined flag is raised too,
            // because the write can change what GetIsPropertyValueDefined reports; dependents are
            // notified last.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.LockPrimitives = value, PropertyId, nameof(LockPrimitives));
            OnPropertyChanged(nameof(LockPrimitives));
            OnPropertyChanged(nameof(IsLockPrimitivesDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsLockPrimitivesDefined => GetIsPropertyValueDefined(component => component.LockPrimitives);

    public bool LockStrings
    {
        get => GetFromFirstObjectChecked(f => f.LockStrings);

        set
        {
            // Same order as LockPrimitives: write through the strategy, then notify the value, its
            // defined flag and the dependents.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component => component.LockStrings = value, PropertyId, nameof(LockStrings));
            OnPropertyChanged(nameof(LockStrings));
            OnPropertyChanged(nameof(IsLockStringsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsLockStringsDefined => GetIsPropertyValueDefined(component => component.LockStrings);
}
