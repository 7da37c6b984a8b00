/*
 * Shows the fabrication test-point flags of the selected PCB stack objects as top and bottom
 * checkboxes. It has the same shape as the assembly row: getters read through the base helpers,
 * and setters push the value through the shared update strategy. Each setter then raises the
 * value, the defined flag and dependent-property notifications, in that order. The shared data's
 * reuse-block lock makes the row read-only.
 */
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.TestPoint;

internal class FabricationTestPointViewModel : PropertyViewModelBase<PcbStackObjectDataObject>, ITestPointViewModelBase
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public FabricationTestPointViewModel
    (
        IReadOnlyList<PcbStackObjectDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData
    )
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;

        // The strategy is cached once at construction and shared by both side setters.
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override string PropAutomationId => "FabricationTestPoint";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// Raising the change with an empty name refreshes every binding on this row at once.
    /// </summary>
    public override void Update() => OnPropertyChanged(string.Empty);

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Both side labels are yielded, so a search on either word lists this row.
        yield return Name;
        yield return Properties.Resources.Top;
        yield return Properties.Resources.Bottom;
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitiveByReuseBlock;

    public string Name => Properties.Resources.Fabrication;


    #region Top
    public bool IsDefinedCheckedTop => GetIsPropertyValueDefined(static s => s.IsFabricationTestPointTop);

    public bool IsCheckedTop
    {
        get => GetFromFirstObjectChecked(static f => f.IsFabricationTestPointTop);
        set
        {
            // Every unchecked data object gets the new value before any notification is raised, so
            // bindings that re-read the row see the updated data.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, s => s.IsFabricationTestPointTop = value, PropertyId, nameof(PcbStackObjectDataObject.IsFabricationTestPointTop));
            OnPropertyChanged(nameof(IsDefinedCheckedTop));
            OnPropertyChanged(nameof(IsCheckedTop));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Enabled only if all checked objects lie on the top layer or the multi-layer. With nothing
    /// checked, All yields true.
    /// </summary>
    public bool IsEnabledTop =>
                DataObjectsChecked.All(stackObj => stackObj.Layer.ID is
                    (uint)RT_PCB.PcbLayerId.TopLayer or (uint)RT_PCB.PcbLayerId.MultiLayer);
    #endregion

    #region Bottom
    public bool IsDefinedCheckedBottom => GetIsPropertyValueDefined(static s => s.IsFabricationTestPointBottom);

    public bool IsCheckedBottom
    {
        get => GetFromFirstObjectChecked(static f => f.IsFabricationTestPointBottom);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, s => s.IsFabricationTestPointBottom = value, PropertyId, nameof(PcbStackObjectDataObject.IsFabricationTestPointBottom));
            OnPropertyChanged(nameof(IsDefinedCheckedBottom));
            OnPropertyChanged(nameof(IsCheckedBottom));
            InvokeNotifyDependentProperties();
        }
    }

    /// <summary>
    /// Disabled as soon as any checked object lies on a layer other than the bottom layer or the
    /// multi-layer.
    /// </summary>
    public bool IsEnabledBottom =>
        DataObjectsChecked.All(stackObj => stackObj.Layer.ID
            is (uint)RT_PCB.PcbLayerId.BottomLayer
            or (uint)RT_PCB.PcbLayerId.MultiLayer);
    #endregion
}
