/*
 * Shows the area of the selected objects as a read-only name and value row. ValueString formats
 * the first object's ObjectArea in that object's measurement system, or shows "*" when the area is
 * reported as not defined. With no setter, Update only re-raises notifications.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class AreaViewModel : PropertyViewModelBase<IAreaObject>, ISimpleTextBlockPropertyViewModel
{
    private readonly AreaValueConverter areaFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;

    public AreaViewModel(IReadOnlyList<IAreaObject> dataObjects, AreaValueConverter areaFormatter, PcbPropertiesSharedData propertiesSharedData)  : base(dataObjects)
    {
        this.areaFormatter = areaFormatter;
        this.propertiesSharedData = propertiesSharedData;
    }

    public override string PropAutomationId => "Area";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }
    
    public override Guid[] DependentPropertiesIds => [];
    public string Name => Resources.Area;
    /// <summary>
    /// The defined check comes first, so the converter is skipped whenever "*" is shown.
    /// </summary>
    public string ValueString => GetIsPropertyValueDefined(prim => prim.ObjectArea) ? GetFromFirstObjectChecked(f => (string)areaFormatter.Convert(f.ObjectArea, f.MeasurementSystem)) : "*";

    public override void Update()
    {
        // An empty property name refreshes every bound property, ValueString included.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }

    protected override bool IsReadOnlyOverride()
    {
        // Locking primitives in the shared data makes this row read-only.
        return propertiesSharedData.IsLockPrimitive;
    }
}
