/*
 * Presents details of the reuse block that holds a selected PCB component: the component's
 * designator, plus the block's name, description, author, date, workspace path and, when the
 * lifecycle feature is on, its revision state and id. Every detail except the designator is read
 * live from the reuse-block loader in the shared data, and construction fails if that loader is
 * missing. While the loader is loading, a one-shot handler waits for LoadingEnded and then
 * refreshes all bindings. The navigate command clears the reuse-block display flag on every
 * component and triggers a shared update-all, undoing what ComponentReuseBlockLinkViewModel sets.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ComponentReuseBlockViewModel : PropertyViewModelBase<PcbComponentDataObject>
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly PcbReuseBlockDataLoader dataLoader;

    public ComponentReuseBlockViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        dataLoader = propertiesSharedData.ReuseBlockDataLoader;
        // A null loader throws InvalidOperationException, because every detail property below
        // dereferences it without a check.
        if (dataLoader is null)
        {
            throw new InvalidOperationException($"{nameof(ComponentReuseBlockViewModel)} cant be used without ReuseBlockDataLoader");
        }

        if (dataLoader.IsLoading)
        {
            // The handler is attached only while loading, and it removes itself after its single
            // refresh.
            dataLoader.LoadingEnded += OnLoadingEnded;
        }

        NavigateToComponentCommand = new SimpleCommand(OnNavigateToComponent);
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        // Label and value strings are yielded in pairs, so both the caption text and the shown
        // value are searchable.
        yield return Resources.Component;
        yield return ComponentName;
        yield return Resources.Name;
        yield return ReuseBlockName;
        yield return Resources.Description;
        yield return Description;
        yield return Resources.CreatedBy;
        yield return CreatedBy;
        yield return Resources.ReleaseDate;
        yield return LastModifiedDate;
        yield return Resources.Workspace;
        yield return WorkspacePath;
        // Revision state is searchable only when a revision is defined and the loader reported no
        // error; the revision id is skipped while loading.
        if (IsLifecycleFeatureAvailable)
        {
            if (DefinedRevision && ShowRevisionStateInfo)
            {
                yield return RevisionState;
            }

            if (!IsLoading)
            {
                yield return RevisionId;
            }
        }
    }

    public override string PropAutomationId => "ComponentReuseBlock";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    public ICommand NavigateToComponentCommand { get; }

    /// <summary>
    /// Falls back to "*" when GetIsPropertyValueDefined reports the designator as not defined.
    /// </summary>
    public string ComponentName => GetIsPropertyValueDefined(c => c.DesignatorText) ? GetFromFirstObjectChecked(c => c.DesignatorText) : "*";

    public string ReuseBlockName => dataLoader.ReuseBlockName;
    public string Description => dataLoader.Description;
    public string CreatedBy => dataLoader.CreatedBy;
    public string LastModifiedDate => dataLoader.LastModifiedDate;
    public string WorkspacePath => dataLoader.WorkspacePath;

    public bool IsLifecycleFeatureAvailable => dataLoader.IsLifecycleFeatureAvailable;
    public bool DefinedRevision => dataLoader.DataIsDefined;

    public Color RevisionStateColor => dataLoader.RevisionStateColor;

    /// <summary>
    /// Picks the deleted-revision tooltip when the loader marks the revision as deleted.
    /// </summary>
    public string RevisionStateTooltip => dataLoader.IsDeleted ? Resources.RevisionDeletedTooltip : Resources.RevisionTooltip;

    public bool ShowRevisionStateInfo => !dataLoader.ErrorOccurred;
    public string RevisionState => dataLoader.RevisionState;
    public string RevisionId => dataLoader.RevisionId;

    public bool IsLoading => dataLoader is { IsLoading: true };

    private void OnLoadingEnded(object sender, EventArgs e)
    {
        Update();
        dataLoader.LoadingEnded -= OnLoadingEnded;
    }

    private void OnNavigateToComponent()
    {
        foreach (PcbComponentDataObject primitive in DataObjectsUnchecked)
        {
            // Clears the reuse-block display flag on each component before the shared update-all,
            // the reverse of the link entry's command.
            primitive.IsInReuseBlockDisplayMode = false;
        }

        propertiesSharedData.InvokeUpdateAll();
    }
}
