/*
 * Presents a selection of PCB components' comment text as one editable property. The getters read
 * the first component's CommentText and ShowComment. The setters push a value to every selected
 * component through the shared update strategy and then raise change notifications.
 * NavigateToObjectCommand hands the components to the navigation service for their "Comment"
 * parameter, and is tied to a check that the panel shows selected objects. SmartEditCommand passes
 * the current text and the gathered documents to the first component's special-string edit, then
 * announces the value again. Update announces every property at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.ComponentTextLink;

internal class CommentLinkViewModel : PropertyViewModelBase<PcbComponentDataObject>, IComponentTextLinkViewModel
{
    private readonly INavigationPcbService navigationService;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IUpdateStrategy updateStrategy;
    
    public CommentLinkViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, INavigationPcbService navigationService, PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.navigationService = navigationService;
        this.propertiesSharedData = propertiesSharedData;
        // The update strategy is read from the shared data once, here, so a later change to
        // propertiesSharedData.UpdateStrategy does not reach this view model.
        this.updateStrategy = propertiesSharedData.UpdateStrategy;
        // CanNavigate is given to the command beside the action, and it reads the display mode
        // again each time it is asked.
        this.NavigateToObjectCommand = new SimpleCommand(this.NavigateToComment, this.CanNavigate);
        this.SmartEditCommand = new SimpleCommand(this.OnSmartEdit);
    }

    public override void Update()
    {
        // An empty property name tells WPF bindings that all properties of this object changed, so
        // every getter is read again.
        this.OnPropertyChanged(string.Empty);
    }
    
    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Both the fixed label and the current comment text are offered to search, so a filter can
        // match either one.
        yield return this.TextLink;
        yield return this.ValueString;
    }

    public override string PropAutomationId => "CommentLink";

    public override void ReleaseDataObjects()
    {
        this.ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string TextLink => Resources.Comment;

    public ICommand NavigateToObjectCommand { get; }
    public ICommand SmartEditCommand { get; }

    public string ValueString
    {
        get => this.GetFromFirstObjectChecked(first => first.CommentText);

        set
        {
            // The same value is written to each selected component in one update, tagged with this
            // property's id and the CommentText member name. ValueIsDefined and the dependent
            // properties are announced after the write.
            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, component => component.CommentText = value, this.PropertyId, nameof(PcbComponentDataObject.CommentText));
            this.OnPropertyChanged(nameof(this.ValueString));
            this.OnPropertyChanged(nameof(this.ValueIsDefined));
            this.InvokeNotifyDependentProperties();
        }
    }

    public bool ValueIsDefined => this.GetIsPropertyValueDefined(component => component.CommentText);

    public bool IsShowText
    {
        get => this.GetFromFirstObjectChecked(component => component.ShowComment);
        set
        {
            // Works like the ValueString setter, but for ShowComment, and it does not notify
            // dependent properties.
            this.updateStrategy.ExecuteUpdate(this.DataObjectsUnchecked, component => component.ShowComment = value, this.PropertyId, nameof(PcbComponentDataObject.ShowComment));
            this.OnPropertyChanged(nameof(this.IsShowText));
            this.OnPropertyChanged(nameof(this.ShowTextIsDefined));
        }
    }

    public bool ShowTextIsDefined => this.GetIsPropertyValueDefined(component => component.ShowComment);

    private bool CanNavigate()
    {
        return this.propertiesSharedData.DisplayMode == PropertiesPanelDisplayMode.SelectedObjects;
    }

    private void NavigateToComment()
    {
        this.navigationService.NavigateToComponentParameter(this.DataObjectsUnchecked, "Comment");
    }

    private void OnSmartEdit()
    {
        // Nulls are dropped and Distinct collapses equal documents, so three components from one
        // document give a one-element array.
        var components = this.DataObjectsUnchecked.Select(component => (object)component.GetObjectDocument()).Where(document => document is not null).Distinct().ToArray();
        // The edit goes through the first component only, with the current text and the comment
        // attribute kind. The notifications that follow make the view read the text back, since
        // the edit may have changed it.
        this.FirstObjectUnchecked.SetSpecialStringForSelectedObject(this.ValueString, xPCBTypes.TPrimitiveAttribute.eAttributeComment, components);
        
        this.OnPropertyChanged(nameof(this.ValueString));
        this.OnPropertyChanged(nameof(this.ValueIsDefined));
        this.InvokeNotifyDependentProperties();
    }

    /// <summary>
    /// Explicit implementation that exposes the base class's IsMultiselect through the interface.
    /// </summary>
    bool IComponentTextLinkViewModel.IsMultiselect => this.IsMultiselect;
}
