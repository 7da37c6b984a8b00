/*
 * View model that exposes the rotation of a list of orientation data objects as one bindable
 * property. Reads go through the base class's DataObject, and writes go through SetValue. A lock
 * flag comes from data shared with other property view models.
 */
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Contracts;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using DevExpress.Mvvm;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

internal class OrientationViewModel : SchPropertyViewModelBase<IOrientationDataObject>
{
    private readonly SchPropertiesSharedData propertiesSharedData;

    public OrientationViewModel(IReadOnlyList<IOrientationDataObject> dataObjects, SchPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
    }

    public override string Name => "Rotation";

    public static Dictionary<Rt_Schematic.TRotationBy90, string> OrientationDescription => EnumsDescriptionUtils.RotationBy90Description;

    public Rt_Schematic.TRotationBy90 Orientation
    {
        // With no DataObject, the getter reports eRotate0 instead of null.
        get => DataObject?.Orientation ?? Rt_Schematic.TRotationBy90.eRotate0;
        set => SetValue(dataObj => dataObj.Orientation = value, nameof(Orientation));
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        // The dictionary indexer throws KeyNotFoundException if the current Orientation has no
        // description entry.
        yield return OrientationDescription[Orientation];
    }
    
    public override string PropAutomationId => "Orientation";

    
    /// <summary>
    /// Read live from the shared data on each access, not cached.
    /// </summary>
    public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

    public bool OrientationIsDefined => GetIsPropertyValueDefined(dataObject => dataObject.Orientation);


    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override void Update()
    {
        // An empty property name tells bindings that every property may have changed.
        OnPropertyChanged(string.Empty);
    }
}
