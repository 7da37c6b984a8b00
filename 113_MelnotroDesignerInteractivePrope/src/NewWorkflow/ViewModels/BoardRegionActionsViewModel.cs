/*
 * Offers add and remove coverlay commands for selected board regions. Each button is enabled only
 * when every checked region allows the action. The action itself runs on the first region, and the
 * method re-checks the same condition before acting. Update refreshes all bindings, so both
 * enabled flags follow region changes made elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class BoardRegionActionsViewModel : PropertyViewModelBase<PcbBoardRegionDataObject>
{
    public ICommand AddCoverlayCommand { get; }
    public ICommand RemoveCoverlayCommand { get; }

    public BoardRegionActionsViewModel(IReadOnlyList<PcbBoardRegionDataObject> dataObjects) : base(dataObjects)
    {
        // These commands are built without a can-execute predicate, so each handler checks its
        // enabled flag itself.
        AddCoverlayCommand = new SimpleCommand(AddCoverlay);
        RemoveCoverlayCommand = new SimpleCommand(RemoveCoverlay);
    }

    /// <summary>
    /// All() over an empty set is true, so with no checked regions both flags are true.
    /// </summary>
    public bool RemoveCoverlayIsEnabled => DataObjectsChecked.All(region => region.CanRemoveCoverlay);

    public bool AddCoverlayIsEnabled => DataObjectsChecked.All(region => region.CanAddCoverlay);

    /// <summary>
    /// An empty property name refreshes every binding, including both enabled flags.
    /// </summary>
    public override void Update() => RaisePropertyChanged(string.Empty);

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.BoardRegion_AddCoverlay;
        yield return Resources.BoardRegion_RemoveCoverlay;
    }

    public override string PropAutomationId => "Actions";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds { get; } = Array.Empty<Guid>();


    private void RemoveCoverlay()
    {
        if (!RemoveCoverlayIsEnabled)
        {
            return;
        }

        // After removal, the remove flag is raised so the button state is re-read from the
        // regions.
        FirstObjectUnchecked.RemoveCoverlayRegions();
        RaisePropertyChanged(nameof(RemoveCoverlayIsEnabled));
    }

    private void AddCoverlay()
    {
        if (!AddCoverlayIsEnabled)
        {
            return;
        }

        FirstObjectUnchecked.AddCoverlayRegions();
        // Only RemoveCoverlayIsEnabled is raised here; AddCoverlayIsEnabled refreshes on the next
        // Update.
        RaisePropertyChanged(nameof(RemoveCoverlayIsEnabled));
    }
}
