/*
 * Shows the reuse block that a selected PCB component belongs to, using the reuse-block loader
 * from the shared data, and offers a command that switches the selection into reuse-block display.
 * The loader may be absent, in which case the entry is hidden and Name is null. If the loader is
 * still loading when the view model is built, a one-shot LoadingEnded handler refreshes all
 * bindings once the data arrives.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class ComponentReuseBlockLinkViewModel : PropertyViewModelBase<PcbComponentDataObject>
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly PcbReuseBlockDataLoader dataLoader;

    public ComponentReuseBlockLinkViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        dataLoader = propertiesSharedData.ReuseBlockDataLoader;
        // Subscribes only while loading; a loader that has already finished needs no handler,
        // because the properties read its values live.
        if (dataLoader is { IsLoading: true })
        {
            dataLoader.LoadingEnded += OnLoadingEnded;
        }

        NavigateToObjectCommand = new SimpleCommand(OnNavigateToObject);
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.ReuseBlock;
        // The block name is left out of search while loading.
        if (!IsLoading)
        {
            yield return Name;
        }
    }

    public override string PropAutomationId => "ComponentReuseBlock";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    protected override bool IsVisibleOverride() => dataLoader is not null;

    public ICommand NavigateToObjectCommand { get; }

    public bool IsEnabledNavigateToObject => CanNavigateToObject();

    public string Name => dataLoader?.ReuseBlockName;

    public bool IsLoading => dataLoader is { IsLoading: true };

    /// <summary>
    /// Example: with valid objects, loading finished and display mode Component, the result is
    /// true; any other mode, or a load still in progress, gives false.
    /// </summary>
    private bool CanNavigateToObject()
    {
        if (!DataObjectsValid || IsLoading)
        {
            return false;
        }

        return propertiesSharedData.DisplayMode == InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.Component;
    }

    private void OnNavigateToObject()
    {
        // Sets the reuse-block display flag on every selected component, then calls
        // InvokeUpdateAll on the shared data so the change spreads beyond this entry.
        foreach (PcbComponentDataObject primitive in DataObjectsUnchecked)
        {
            primitive.IsInReuseBlockDisplayMode = true;
        }

        propertiesSharedData.InvokeUpdateAll();
    }

    private void OnLoadingEnded(object sender, EventArgs e)
    {
        Update();
        // Unsubscribing after the refresh makes the handler run once and drops the loader's
        // reference to this view model.
        dataLoader.LoadingEnded -= OnLoadingEnded;
    }
}
