/*
 * Binds the viewport title of the selected design views to a single-line text box. Reads take the
 * title from the first object through GetFromFirstObjectChecked. A write assigns the same string
 * to every object through the shared update strategy and then raises notifications.
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class DesignViewTitleViewModel : PropertyViewModelBase<PcbDesignViewDataObject>, ISimpleTextBoxPropertyViewModel
{
    private readonly IUpdateStrategy updateStrategy;

    public DesignViewTitleViewModel(IReadOnlyList<PcbDesignViewDataObject> dataObjects,
        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
    }

    /// <summary>
    /// No state is cached here, so raising a change for all properties is enough to refresh the
    /// view.
    /// </summary>
    public override void Update() => OnPropertyChanged(string.Empty);

    protected override IEnumerable<string> GetSearchableStrings()
        => SimpleTextBoxPropertyViewModelHelper.GetSearchableStrings(this);

    public override string PropAutomationId => "DesignViewTitle";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    /// <summary>
    /// No other property view model is listed as depending on the title.
    /// </summary>
    public override Guid[] DependentPropertiesIds => [];

    public string Name => Resources.Title;

    public string ValueString
    {
        get => GetFromFirstObjectChecked(designView => designView.ViewportTitle);
        set
        {
            // The text is stored unchanged on each object, with no conversion or validation step.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, designView => designView.ViewportTitle = value, PropertyId,
                nameof(PcbDesignViewDataObject.ViewportTitle));
            
            OnPropertyChanged(nameof(ValueString));
            // ValueIsDefined is re-raised because a write that gives all objects the same title
            // can turn a mixed state into a defined one.
            OnPropertyChanged(nameof(ValueIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
    
    public bool ValueIsDefined => GetIsPropertyValueDefined<string>(designView => designView.ViewportTitle);

    public bool IsMultiline => false;
}
