/*
 * Serves as a property row for the selection filter over document data objects. It keeps the
 * shared data it is given, lists no dependent properties, and is found by searching for "Selection
 * Filter".
 */
using System;
using System.Collections.Generic;
using Melnotro.Designer.InteractiveProperties.DataModel.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Common.Views.NewWorkflow.ViewModels;

/// <summary>
/// The selection filter row of a document's properties, over the document data objects and the
/// document kind's shared data.
/// </summary>
public class SelectionFilterPropertyViewModel : PropertyViewModelBase<IDocumentDataObject>
{
    private readonly IPropertiesSharedDataEx propertiesSharedData;

    public SelectionFilterPropertyViewModel(IReadOnlyList<IDocumentDataObject> dataObjects, IPropertiesSharedDataEx propertiesSharedData)
        : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
    }

    public override string PropAutomationId => "SelectionFilter";

    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();

    /// <summary>
    /// Every call refreshes all bindings at once through the empty property name, with no batching
    /// count.
    /// </summary>
    public override void Update() => OnPropertyChanged(string.Empty);

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // This literal is the only text that the row's search matches.
        yield return "Selection Filter";
    }
}
