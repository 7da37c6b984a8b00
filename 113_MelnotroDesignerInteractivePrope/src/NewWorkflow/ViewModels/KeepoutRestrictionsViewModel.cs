/*
 * Exposes five keepout restriction flags (via, track, copper, SMD pad, through-hole pad) of a
 * selection of keepout data objects as bindable booleans, each paired with a Defined flag. Reads
 * go through the base class accessors. Writes are handed to the update strategy taken from the
 * shared PCB data, after which change notifications are raised and dependents notified. The group
 * is shown only when every checked object has Keepout set, and it turns read-only when the shared
 * data reports IsLockPrimitive.
 */
namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DataModel.Contracts;
using InteractiveProperties.Views.NewWorkflow;
using InteractiveProperties.Views.NewWorkflow.ViewModel;

[SuppressMessage("Major Code Smell", "S101:Types should be named in PascalCase", Justification = "Too expensive to change")]
internal class KeepoutRestrictionsViewModel : PropertyViewModelBase<IKeepoutDataObject>
{
    /// <summary>
    /// Kept whole so IsReadOnlyOverride reads IsLockPrimitive at each call instead of a value
    /// copied at construction.
    /// </summary>
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public KeepoutRestrictionsViewModel(
        IReadOnlyList<IKeepoutDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        // The strategy is read from the shared data once here and reused by all five setters.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public bool IsForViaDefined => GetIsPropertyValueDefined(p => p.IsKeepoutForVia);

    public bool IsForVia
    {
        get => GetFromFirstObjectChecked(f => f.IsKeepoutForVia);

        set
        {
            // Hands DataObjectsUnchecked and a setter lambda to the update strategy, tagged with
            // PropertyId and the model property name; the other four setters repeat this pattern.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.IsKeepoutForVia = value, PropertyId,
                nameof(IKeepoutDataObject.IsKeepoutForVia));
            // The Defined flag is raised after the write so bindings re-read it against the
            // updated objects, then dependents are notified.
            RaisePropertyChanged(nameof(this.IsForViaDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsForTrackDefined => GetIsPropertyValueDefined(p => p.IsKeepoutForTrack);

    public bool IsForTrack
    {
        get => GetFromFirstObjectChecked(f => f.IsKeepoutForTrack);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.IsKeepoutForTrack = value, PropertyId,
                nameof(IKeepoutDataObject.IsKeepoutForTrack));
            RaisePropertyChanged(nameof(this.IsForTrackDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsForCopperDefined => GetIsPropertyValueDefined(p => p.IsKeepoutForCopper);

    public bool IsForCopper
    {
        get => GetFromFirstObjectChecked(f => f.IsKeepoutForCopper);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.IsKeepoutForCopper = value, PropertyId,
                nameof(IKeepoutDataObject.IsKeepoutForCopper));
            RaisePropertyChanged(nameof(this.IsForCopperDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsForSmdPadDefined => GetIsPropertyValueDefined(p => p.IsKeepoutForSmdPad);

    public bool IsForSmdPad
    {
        get => GetFromFirstObjectChecked(f => f.IsKeepoutForSmdPad);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.IsKeepoutForSmdPad = value, PropertyId,
                nameof(IKeepoutDataObject.IsKeepoutForSmdPad));
            RaisePropertyChanged(nameof(this.IsForSmdPadDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public bool IsForThPadDefined => GetIsPropertyValueDefined(p => p.IsKeepoutForThPad);

    public bool IsForThPad
    {
        get => GetFromFirstObjectChecked(f => f.IsKeepoutForThPad);

        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.IsKeepoutForThPad = value, PropertyId,
                nameof(IKeepoutDataObject.IsKeepoutForThPad));
            RaisePropertyChanged(nameof(this.IsForThPadDefined));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Enumerable.All returns true on an empty sequence, so with no checked objects the group
    /// counts as visible, while a single object with Keepout false hides it.
    /// </summary>
    protected override bool IsVisibleOverride() => DataObjectsChecked.All(p => p.Keepout);

    protected override bool IsReadOnlyOverride() => this.propertiesSharedData.IsLockPrimitive;

    public override string PropAutomationId => "KeepoutRestrictions";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    /// <summary>
    /// Empty, so this model declares no dependent property IDs.
    /// </summary>
    public override Guid[] DependentPropertiesIds => [];

    public override void Update()
    {
        // An empty property name follows the INotifyPropertyChanged convention for a change to all
        // properties, so bound views re-read every flag.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        // One label per flag, in the same order as the properties, so a search for any restriction
        // name finds this group.
        yield return Properties.Resources.Keepout_Via;
        yield return Properties.Resources.Keepout_Track;
        yield return Properties.Resources.Keepout_Copper;
        yield return Properties.Resources.Keepout_SmdPad;
        yield return Properties.Resources.Keepout_ThPad;
    }
}
