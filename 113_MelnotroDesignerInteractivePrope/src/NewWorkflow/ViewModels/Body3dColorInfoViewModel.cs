/*
 * Presents two 3D-body color settings, an override flag and a uint color value, for a selection of
 * 3D body data objects. Each getter reads through GetFromFirstObjectChecked. Each setter hands the
 * write for DataObjectsUnchecked to the shared update strategy, then re-raises both the value and
 * its IsDefined flag. The property reports read-only while the shared data says primitives are
 * locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class Body3dColorInfoViewModel : PropertyViewModelBase<Pcb3DBodyDataObject>
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Taken from the shared data once, in the constructor, so a strategy swapped into the shared
    /// data later is not picked up here.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    public Body3dColorInfoViewModel(IReadOnlyList<Pcb3DBodyDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public override string PropAutomationId => "Body3dColorInfo";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override void Update()
    {
        // An empty property name tells INotifyPropertyChanged listeners that every property may
        // have changed, so all bindings re-read.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.OverrideColor;
    }

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    #region OverrideColor

    /// <summary>
    /// True only when every checked object has the generic model type; Enumerable.All also returns
    /// true for an empty checked set.
    /// </summary>
    public bool IsEnabledOverrideColor => DataObjectsChecked.All(f => f.ModelType == RT_PCB.T3DModelType.e3DModelType_Generic);

    // Bool
    public bool OverrideColorIsDefined =>
        GetIsPropertyValueDefined(b => b.OverrideColor);

    public bool OverrideColor
    {
        get => GetFromFirstObjectChecked(f => f.OverrideColor);
        set
        {
            // The IsDefined flag is raised too, because writing one value to all objects can turn
            // a mixed selection into a defined one.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, b => b.OverrideColor = value, PropertyId, nameof(OverrideColor));
            RaisePropertyChanged(nameof(OverrideColor));
            RaisePropertyChanged(nameof(OverrideColorIsDefined));
        }
    }
    #endregion

    #region BodyColor3D

    // uint
    public bool BodyColor3DIsDefined =>
        GetIsPropertyValueDefined(b => b.BodyColor3D);

    public uint BodyColor3D
    {
        get => GetFromFirstObjectChecked(f => f.BodyColor3D);
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, b => b.BodyColor3D = value, PropertyId, nameof(BodyColor3D));
            RaisePropertyChanged(nameof(BodyColor3D));
            RaisePropertyChanged(nameof(BodyColor3DIsDefined));
        }
    }
    #endregion
}
