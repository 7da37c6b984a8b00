/*
 * Shows the assembly test-point flags of the selected PCB stack objects as a top checkbox and a
 * bottom checkbox. Each side has a value, a defined flag and an enabled flag. A setter writes the
 * new flag through the shared update strategy to the data objects, then raises change
 * notifications for the value, its defined flag and any dependents. The whole row turns read-only
 * while the shared data reports the primitive as locked by a reuse block.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TestPoint;

internal class AssemblyTestPointViewModel : PropertyViewModelBase<PcbStackObjectDataObject>, ITestPointViewModelBase
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public AssemblyTestPointViewModel
    (
        IReadOnlyList<PcbStackObjectDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData
    )
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;

        // The strategy is kept in a readonly field, so every later setter uses this one instance.
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override string PropAutomationId => "AssemblyTestPoint";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// An empty property name tells WPF bindings that every property may have changed, so each
    /// bound value is read again.
    /// </summary>
    public override void Update() => OnPropertyChanged(string.Empty);

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Listing the row name and both side labels lets a search that matches either side still
        // find this row.
        yield return Name;
        yield return Properties.Resources.Top;
        yield return Properties.Resources.Bottom;
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitiveByReuseBlock;

    public string Name => Properties.Resources.Assembly;


    #region Top
    public bool IsDefinedCheckedTop => GetIsPropertyValueDefined(static s => s.IsAssemblyTestPointTop);

    public bool IsCheckedTop
    {
        get => GetFromFirstObjectChecked(static f => f.IsAssemblyTestPointTop);
        set
        {
            // The defined flag is raised again as well, because it is computed from the same field
            // across the data objects.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, s => s.IsAssemblyTestPointTop = value, PropertyId, nameof(PcbStackObjectDataObject.IsAssemblyTestPointTop));
            OnPropertyChanged(nameof(IsDefinedCheckedTop));
            OnPropertyChanged(nameof(IsCheckedTop));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// True only when each checked object is on the top layer or the multi-layer. An empty
    /// selection gives true, because All returns true when there are no elements.
    /// </summary>
    public bool IsEnabledTop =>
        DataObjectsChecked.All(stackObj => stackObj.Layer.ID
            is (uint)RT_PCB.PcbLayerId.TopLayer
            or (uint)RT_PCB.PcbLayerId.MultiLayer);
    #endregion

    #region Bottom
    public bool IsDefinedCheckedBottom => GetIsPropertyValueDefined(static s => s.IsAssemblyTestPointBottom);

    public bool IsCheckedBottom
    {
        get => GetFromFirstObjectChecked(static f => f.IsAssemblyTestPointBottom);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, s => s.IsAssemblyTestPointBottom = value, PropertyId, nameof(PcbStackObjectDataObject.IsAssemblyTestPointBottom));
            OnPropertyChanged(nameof(IsDefinedCheckedBottom));
            OnPropertyChanged(nameof(IsCheckedBottom));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Same rule as the top side, but for the bottom layer or the multi-layer. Example: one
    /// top-layer object in the selection makes this false.
    /// </summary>
    public bool IsEnabledBottom =>
        DataObjectsChecked.All(stackObj => stackObj.Layer.ID
            is (uint)RT_PCB.PcbLayerId.BottomLayer
            or (uint)RT_PCB.PcbLayerId.MultiLayer);
    #endregion
}
