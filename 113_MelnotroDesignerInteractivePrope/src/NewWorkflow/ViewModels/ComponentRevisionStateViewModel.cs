/*
 * Shows the revision state and status of the selected component, taken from the component vault
 * loader held in the shared data. The loader is dereferenced without a null check, so the shared
 * data must supply one. The entry is visible only when the component is in a vault that is defined
 * and connected and its data is defined. Read-only state follows the shared IsLockPrimitive flag,
 * and all bindings refresh once an in-progress load ends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ComponentRevisionStateViewModel : PropertyViewModelBase<PcbComponentDataObject>
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly PcbComponentDataLoader dataLoader;

    public ComponentRevisionStateViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        dataLoader = propertiesSharedData.ComponentVaultDataLoader;
        // The handler is attached only while loading, and it unsubscribes itself after one
        // refresh.
        if (dataLoader.IsLoading)
        {
            dataLoader.LoadingEnded += OnLoadingEnded;
        }
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.RevisionState;
        yield return RevisionState;
        // RevisionState is always searchable, but RevisionStatus is left out until loading
        // completes.
        if (!IsLoading)
        {
            yield return RevisionStatus;
        }
    }

    public override string PropAutomationId => "ComponentRevisionState";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    protected override bool IsVisibleOverride()
    {
        // Example: in vault, vault defined and connected, but data not defined gives false, which
        // hides the entry.
        return dataLoader.IsInVault && dataLoader.VaultIsDefined && dataLoader.IsVaultConnected && dataLoader.DataIsDefined;
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    public string RevisionState => dataLoader.RevisionState;
    public bool IsLoading => dataLoader.IsLoading;
    public string RevisionStatus => dataLoader.RevisionStatus;

    public Color RevisionStateColor => dataLoader.RevisionStateColor;

    public bool IsDeleted => dataLoader.IsDeleted;

    private void OnLoadingEnded(object sender, EventArgs e)
    {
        Update();
        dataLoader.LoadingEnded -= OnLoadingEnded;
    }
}
