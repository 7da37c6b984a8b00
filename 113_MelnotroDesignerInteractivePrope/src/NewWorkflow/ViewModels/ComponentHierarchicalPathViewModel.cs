/*
 * Shows the SourceHierarchicalPath of the selected PCB components as a single-line text box. The
 * displayed text comes from the first component. Any edit writes the same string unchanged to
 * every selected component through the update strategy held by the shared PCB data, then raises
 * change notifications. It becomes read-only while the shared data reports IsLockPrimitive.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.PropertyDefinition.Markers;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[PropertyId("38fe457b-5887-4e63-a6f5-d337c2addf7b", "ComponentHierarchicalPath")]
internal class ComponentHierarchicalPathViewModel : PropertyViewModelBase<PcbComponentDataObject>,
    ISimpleTextBoxPropertyViewModel
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;

    public ComponentHierarchicalPathViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        // The search index covers both the localized label and the path text of the first
        // component.
        yield return ValueString;
    }

    protected override bool IsReadOnlyOverride()
    {
        return this.propertiesSharedData.IsLockPrimitive;
    }

    public override string PropAutomationId => "ComponentHierarchicalPath";

    public override void ReleaseDataObjects()
    {
        this.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string Name => Resources.HierarchicalPath;

    public string ValueString
    {
        get => this.GetFromFirstObjectChecked(f => f.SourceHierarchicalPath);
        set
        {
            // No validation or trimming happens here: whatever the text box supplies, including an
            // empty string, is assigned to every component.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, component =>
            {
                component.SourceHierarchicalPath = value;
            }, this.PropertyId, nameof(PcbComponentDataObject.SourceHierarchicalPath));

            // Notifications are raised only after ExecuteUpdate returns, so bindings re-read the
            // stored path rather than the typed text.
            OnPropertyChanged(nameof(ValueString));
            OnPropertyChanged(nameof(ValueIsDefined));
            this.InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined =>
        this.GetIsPropertyValueDefined(component => component.SourceHierarchicalPath);

    public bool IsMultiline => false;
}
