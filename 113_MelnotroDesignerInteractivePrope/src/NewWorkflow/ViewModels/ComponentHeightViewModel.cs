/*
 * Presents the Height of the selected PCB components as an editable text box, formatted and parsed
 * by a LengthValueConverter in the first component's measurement system. Reads come from the first
 * component. A write parses the text against every component's current height and pushes the
 * results through the update strategy taken from the shared PCB data. Editing is disabled while
 * that shared data reports IsLockPrimitive, and Update refreshes every binding at once.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyDefinition.Markers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertyId("595235EB-E710-420A-9165-05ED86187CDA", "ComponentHeight")]
internal class ComponentHeightViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public ComponentHeightViewModel(
        IReadOnlyList<PcbComponentDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        this.propertiesSharedData = propertiesSharedData;
        // The strategy is copied once here, so a later change to
        // propertiesSharedData.UpdateStrategy is not seen by this instance.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        // An empty property name tells WPF bindings that all properties changed, so Name,
        // ValueString and ValueIsDefined are all re-read.
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }

    protected override bool IsReadOnlyOverride()
    {
        return this.propertiesSharedData.IsLockPrimitive;
    }

    public override string PropAutomationId => "ComponentHeight";

    public override void ReleaseDataObjects()
    {
        this.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string Name => Resources.Height;

    public string ValueString
    {
        get => this.GetFromFirstObjectChecked(f => (string) this.lengthFormatter.Convert(f.Height, f.MeasurementSystem));
        set
        {
            // The current heights of all components are passed in, and the parsed result comes
            // back as a queue whose values are consumed in DataObjectsUnchecked order. On a parse
            // failure the converter's message is thrown as ValidationException and nothing is
            // written.
            if (!this.lengthFormatter.TryConvertBack(value, FirstObjectUnchecked.MeasurementSystem,
                    GetDataObjectsValuesUnchecked(c => c.Height), out var valuesInt, out var errorMessage))
                throw new ValidationException(errorMessage);
                
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component =>
            {
                // Each call takes the next value off the queue, so values line up with components
                // by position.
                component.Height = valuesInt.Dequeue();
            }, this.PropertyId, nameof(PcbComponentDataObject.Height));

            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            this.InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined => this.GetIsPropertyValueDefined(component => component.Height);

    public bool IsMultiline => false;
}
