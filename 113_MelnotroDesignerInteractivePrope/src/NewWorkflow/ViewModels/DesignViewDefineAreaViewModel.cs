/*
 * Offers a button that lets the user define a design view's viewport area graphically. The
 * constructor binds ActionCommand to OnDefineArea, which hands the work to the first data object.
 * The property counts as read-only when several objects are selected or when any selected view
 * comes from outside this document. Name and ButtonTextLabel supply the captions, which the shared
 * helper also uses for search.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class DesignViewDefineAreaViewModel : PropertyViewModelBase<PcbDesignViewDataObject>, ISimpleButtonPropertyViewModel
{
    public DesignViewDefineAreaViewModel(IReadOnlyList<PcbDesignViewDataObject> dataObjects)
        : base(dataObjects)
    {
        ActionCommand = new SimpleCommand(OnDefineArea);
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        return SimpleButtonPropertyViewModelHelper.GetSearchableStrings(this);
    }

    protected override bool IsReadOnlyOverride()
    {
        // Example: one selected view whose Source is ThisDocument is editable; two views, or one
        // view from another source, make it read-only.
        return IsMultiselect || DataObjectsChecked.Any(designView => designView.Source != PcbDesignViewSource.ThisDocument);
    }

    public override string PropAutomationId => "DesignViewDefineArea";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    public string Name => Resources.ViewArea;
    public string ButtonTextLabel => Resources.Define;
    public ICommand ActionCommand { get; }

    private void OnDefineArea()
    {
        // Acts only on the first object; IsReadOnlyOverride is what excludes multiselection for
        // this property.
        FirstObjectUnchecked.DefineViewportRectGraphically();
    }
}
