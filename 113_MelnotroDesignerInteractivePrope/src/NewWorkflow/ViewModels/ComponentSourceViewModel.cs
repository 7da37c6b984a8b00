/*
 * Shows where the selected component comes from, as a read-only text box with a button. When the
 * component vault loader reports the component in a connected vault, the text and its defined flag
 * come from the vault. Otherwise they fall back to the SourceComponentLibrary of the data objects.
 * Outside a vault the button is shown, and it opens the library of the first object in an
 * explorer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel.ReusableProperties;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

[IsAlwaysReadOnly]
internal class ComponentSourceViewModel : PropertyViewModelBase<PcbComponentDataObject>, ISimpleTextBoxWithBtnPropertyViewModel
{
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly PcbComponentDataLoader dataLoader;

    public ComponentSourceViewModel(IReadOnlyList<PcbComponentDataObject> dataObjects, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        dataLoader = propertiesSharedData.ComponentVaultDataLoader;
        ActionCommand = new SimpleCommand(OnExploreLibrary);
    }

    public override void Update()
    {
        OnPropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
        yield return ValueString;
    }

    public override string PropAutomationId => "ComponentSource";

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => [];

    public string Name => Resources.Source;

    public string ValueString
    {
        // Example: a component in a vault that is disconnected skips the vault branch and shows
        // the library name instead.
        get => dataLoader.IsInVault && dataLoader.IsVaultConnected ? dataLoader.VaultHrid : GetFromFirstObjectChecked(f => f.SourceComponentLibrary);
        // Writing is rejected with NotSupportedException, in line with the always-read-only
        // attribute on the class.
        set => throw new NotSupportedException("Component Source cannot be set");
    }

    public bool ValueIsDefined
    {
        get
        {
            // Uses the same vault test as ValueString, so the defined flag always matches the
            // source of the shown text.
            return dataLoader.IsInVault && dataLoader.IsVaultConnected
                ? dataLoader.VaultIsDefined
                : GetIsPropertyValueDefined(component => component.SourceComponentLibrary);
        }
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    public ICommand ActionCommand { get; }

    /// <summary>
    /// Depends only on IsInVault, so a component in a disconnected vault still hides the button
    /// even though its text falls back to the library.
    /// </summary>
    public bool IsBtnVisible => !dataLoader.IsInVault;

    private void OnExploreLibrary()
    {
        // Acts on the first object only, even when several components are selected.
        FirstObjectUnchecked.ShowLibraryInExplorer();
    }
}
