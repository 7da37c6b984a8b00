/*
 * Presents one or more harness layout covering objects as a single editable property view model.
 * Each scalar property reads and writes through the base class's data-object accessors and guards
 * its setter against re-entry. The file also manages where the component comes from: it builds a
 * grouped list of vault and library sources, and switching the selected source relinks every data
 * object inside one update batch. OnReload rebuilds the parameters, the component issues, the
 * supply chain and the vault data in a fixed order. Reading CoveredItems also regenerates the
 * covering issue list as a side effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.UI.Controls.HarnessCovering;
using Melnotro.Edp.UI.Wrappers.SCH;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using global::InteractiveProperties.Providers.Harness.DataModel.Collections;
using global::InteractiveProperties.Providers.Harness.Views.Behaviors;
using global::InteractiveProperties.Providers.Harness.Views.Properties;
using global::InteractiveProperties.Providers.Harness.Views.ViewModels;
using EnumsDescriptionUtils = global::InteractiveProperties.Providers.Harness.Views.ViewModels.EnumsDescriptionUtils;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Rt_Schematic;
using RT_Workspace;
using SCHInterfaces;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;

/// <summary>
/// Several interfaces are implemented over the same selection of data objects. Component-source
/// state is cached in fields and cleared by UpdateSource and UpdateComponentSource. Every members
/// with an IComponentSource result resolves it through GetComponentSource.
/// </summary>
[WarmUp]
public class SchHarnessLayoutCoveringViewModel :
    SchGraphicalObjectViewModel,
    ISchParametrizedGroupViewModel,
    IVaultSource,
    ISchComponentData,
    ISchComponentDataProvider,
    ISupplyChainDataSource
{
    /// <summary>
    /// Used for navigating to objects, both by parameter and for individual covered objects.
    /// </summary>
    private readonly INavigationSchService navigationSchService;
    /// <summary>
    /// Notified after a library choice so the dialog presenting this view model can react.
    /// </summary>
    private readonly IViewRepresentationService viewRepresentationService;

    /// <summary>
    /// Cached source list behind AvailableComponentSources. It is built on first read and set to
    /// null by UpdateComponentSource, so the next read rebuilds it.
    /// </summary>
    private ICollectionView availableComponent;
    /// <summary>
    /// Backing value of SelectedSource. OnReload and UpdateComponentSource assign it directly,
    /// which bypasses the setter's relinking logic.
    /// </summary>
    private IComponentSource selectedSource;
    /// <summary>
    /// Built lazily by GetUnknownSource from the library name at the time of the first call. It is
    /// then reused, so later name changes do not reach it.
    /// </summary>
    private IComponentSource unknownSource;
    /// <summary>
    /// While true, the SelectedSource setter ignores incoming values. This stops a bound selector
    /// from triggering a relink while the source list is being rebuilt, or while a relink is
    /// already running.
    /// </summary>
    private bool suppressSelectedSourceChanged;
    /// <summary>
    /// Cache for Source. Null means it has not yet been read from the data objects.
    /// </summary>
    private ComponentSource? source;
    /// <summary>
    /// Created once in the constructor and never replaced. ReloadCommandsTypes reads its
    /// AddItemCommand, so it must exist before that call.
    /// </summary>
    private readonly SchParametersCollectionViewModel parametersViewModel;
    /// <summary>
    /// The command fields are created lazily on first access to their properties and then reused.
    /// </summary>
    private ICommand navigateToObjectCommand;
    private ICommand navigateToCoveredObjectCommand;
    private RelayCommand chooseFromLibraryCommand;
    private RelayCommand validateLinkCommand;

    public SchSupplyChainViewModel SupplyChainViewModel { get; }

    /// <summary>
    /// Refilled every time CoveredItems is read. It holds one entry per distinct issue type.
    /// </summary>
    public ObservableCollectionEx<HarnessCoveringIssue> CoveringIssuesList { get; }

    /// <summary>
    /// Kept current for bindings by the CollectionChanged handler attached in the constructor.
    /// </summary>
    public bool HasCoveringIssues
    {
        get { return CoveringIssuesList.Count > 0; }
    }

    /// <summary>
    /// A single instance exposed by reference, so callers that add to PreferredParameters change
    /// this set.
    /// </summary>
    private readonly HashSet<string> preferredParameters = new();

    public HashSet<string> PreferredParameters
    {
        get { return preferredParameters; }
    }

    public SchHarnessLayoutCoveringViewModel(INavigationSchService navigationSchService,
        ISettingsService settingsService,
        IAnalyticsService analyticsService,
        IViewRepresentationService viewRepresentationService,
        IColorService colorService,
        IVaultHelperService vaultHelperService)
    {
        this.navigationSchService = navigationSchService;
        this.viewRepresentationService = viewRepresentationService;
        // The parameters view model must be created before ReloadCommandsTypes runs at the end of
        // the constructor, because the menu item binds to its AddItemCommand.
        this.parametersViewModel = new SchParametersCollectionViewModel(this, navigationSchService, settingsService,
            analyticsService);

        this.LibrarySource = new LibrarySourceViewModel(this);
        // Passes a fixed identifier string along with the color and vault helper services.
        this.VaultSource = new VaultSourceViewModel(this, "CB3C11C4-E317-11DF-B822-12313F0024A2", colorService,
            vaultHelperService);
        this.ComponentIssuesViewModel = new SchComponentIssuesViewModel(this);

        this.SupplyChainViewModel = new SchSupplyChainViewModel(this);

        this.CoveringIssuesList = new ObservableCollectionEx<HarnessCoveringIssue>();

        // Any add, remove or clear on the issue list raises HasCoveringIssues, so the getter never
        // needs its own notification.
        this.CoveringIssuesList.CollectionChanged += (_, _) => this.OnPropertyChanged(nameof(this.HasCoveringIssues));
        
        this.AddCommands = new ObservableCollection<MenuItem>();
        // Seeds the add menu with its single Parameter entry.
        this.ReloadCommandsTypes();
    }

    public override string DefaultFocusedPropertyName
    {
        get { return nameof(this.Designator); }
    }

    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
    {
        return new List<Type> { typeof(HarnessLayoutCoveringBehavior) };
    }

    /// <summary>
    /// Only Designator receives a post-processing converter. Every other property name gets null,
    /// meaning no post-processing.
    /// </summary>
    public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
    {
        switch (propertyName)
        {
            case nameof(this.Designator):
                return BackspaceRemovalValueConverter.Default;
        }

        return null;
    }

    public SchComponentIssuesViewModel ComponentIssuesViewModel { get; }

    private CancellationTokenSource vaultSourceCancelTokenSource = new CancellationTokenSource();

    /// <summary>
    /// When there are no data objects, IsFilelessMode reads as false, so the supply chain counts as
    /// visible.
    /// </summary>
    public bool IsSupplyChainVisible => !IsFilelessMode;

    /// <summary>
    /// Runs as async void, so the caller does not wait for the supply chain and vault loads to
    /// finish. Everything before the first await runs synchronously.
    /// </summary>
    protected override async void OnReload()
    {
        // While a parameter is being edited, the whole reload is skipped. This leaves the items
        // being edited in place.
        if (this.parametersViewModel is { IsEditing: true })
        {
            return;
        }

        // The current parameter selection is saved before the items are cleared, and
        // RestoreSelectedItems puts it back after ReloadParameters.
        if (this.parametersViewModel is { IsItems: true })
        {
            this.parametersViewModel.SaveSelectedItems();
            this.parametersViewModel.ClearItems();
        }

        base.OnReload();

        this.ComponentIssuesViewModel.Reload();

        // Assigned directly rather than through the SelectedSource setter, so reloading never
        // relinks components. The suppression flag is then cleared and the change is announced.
        this.selectedSource = GetComponentSource();
        this.suppressSelectedSourceChanged = false;
        this.OnPropertyChanged(nameof(SelectedSource));

        // Cancels any vault load still running and makes a new token source, so the load started
        // at the end of this method is not affected by the cancellation.
        if (this.VaultSource.IsLoading)
        {
            this.vaultSourceCancelTokenSource.Cancel();
            this.vaultSourceCancelTokenSource = new CancellationTokenSource();
        }

        if (this.parametersViewModel != null)
        {
            this.parametersViewModel.ReloadParameters();
            this.parametersViewModel.NotifyPropertiesChanged();
            this.parametersViewModel.RestoreSelectedItems();
        }

        if (IsSupplyChainVisible)
        {
            await this.ReloadSupplyChainAsync();
        }

        ReloadCommandsTypes();

        if (IsSupplyChainVisible)
        {
            await this.ReloadSupplyChainAsync();
        }

        // Runs last and uses the fresh token, so a later reload can cancel it through the same
        // field.
        await this.VaultSource.LoadDataAsync(this.vaultSourceCancelTokenSource.Token);
    }

    private Task ReloadSupplyChainAsync()
    {
        return this.SupplyChainViewModel.ReloadAsync();
    }

    /// <summary>
    /// Parameter items are disposed before the base wrappers are cleaned up.
    /// </summary>
    public override void ImmediateCleanupWrappers()
    {
        this.parametersViewModel?.DisposeItems(null);
        base.ImmediateCleanupWrappers();
    }

    public Dictionary<TSize, string> BorderSizeDescription
    {
        get { return EnumsDescriptionUtils.LineWidthDescription; }
    }

    public Dictionary<TSize, string> ThicknessSizeDescription
    {
        get { return EnumsDescriptionUtils.LineWidthDescription; }
    }

    public Dictionary<THarnessBrush, string> BrushDescription
    {
        get { return EnumsDescriptionUtils.HarnessCoveringBrushDescription; }
    }

    /// <summary>
    /// Maps the brush to a two-choice label. Any brush other than solid reads as the pattern text.
    /// Setting the pattern text stores the forward brush, and any other string stores solid.
    /// </summary>
    public string FillStyle
    {
        get
        {
            if (this.Brush != THarnessBrush.eBrush_Solid)
            {
                return Resources.PatternText;
            }

            return Resources.SolidText;
        }
        set
        {
            this.Brush = value == Resources.PatternText? THarnessBrush.eBrush_Forward : THarnessBrush.eBrush_Solid;
        }
    }

    /// <summary>
    /// Built only from the first data object's covered items, or empty when there is none. A new
    /// collection is returned on every read.
    /// </summary>
    public SchHarnessLayoutCoveringCoveredItemCollection CoveredItems
    {
        get
        {
            var coveredItems = new SchHarnessLayoutCoveringCoveredItemCollection();
            foreach (var coveredItem in this.DataObjects?.FirstOrDefault()?.CoveredItems ??
                                        Enumerable.Empty<SchHarnessLayoutCoveringCoveredItem>())
            {
                coveredItems.Add(coveredItem);
            }

            // Side effect of reading: the issue list is rebuilt from the distinct non-None issue
            // types. For example, three items flagged A, A and B produce two issues, A and B. Each
            // clear and add fires the HasCoveringIssues notification.
            this.CoveringIssuesList.Clear();
            foreach (var issueType in coveredItems
                         .Where(x => x.IssueType != HarnessCoveringIssueType.None)
                         .Select(x => x.IssueType).Distinct())
            {
                this.CoveringIssuesList.Add(new HarnessCoveringIssue(issueType));
            }

            return coveredItems;
        }
    }

    public LibrarySourceViewModel LibrarySource { get; }
    public VaultSourceViewModel VaultSource { get; }

    /// <summary>
    /// False when the vault source is null or not in a vault.
    /// </summary>
    public bool IsVisibleVaultSource => this.VaultSource?.IsInVault ?? false;

    public ObservableCollection<MenuItem> AddCommands { get; }

    [HiddenForMultiselectionDissimilarObjects]
    public SchParametersCollectionViewModel ParametersViewModel
    {
        get { return this.parametersViewModel; }
    }

    /// <summary>
    /// These three capabilities are always off for this object type.
    /// </summary>
    public bool CanShowLessParameters
    {
        get { return false; }
    }

    public bool CanAddParametersToFavorite
    {
        get { return false; }
    }

    public bool IsLocketByImportToConstraintManager
    {
        get { return false; }
    }

    /// <summary>
    /// Explicit interface view of the same typed DataObjects sequence.
    /// </summary>
    IEnumerable<ISchParametrizedGroupDataObject> ISchParametrizedGroupViewModel.DataObjects
    {
        get { return this.DataObjects; }
    }

    /// <summary>
    /// Suspend and resume are passed on to the parameters view model after the base runs.
    /// </summary>
    public override void SuspendCommands()
    {
        base.SuspendCommands();
        this.parametersViewModel?.SuspendCommands();
    }

    public override void ResumeCommands()
    {
        base.ResumeCommands();
        this.parametersViewModel?.ResumeCommands();
    }

    /// <summary>
    /// Clears the menu before adding, so repeated reloads leave exactly one Parameter entry.
    /// </summary>
    private void ReloadCommandsTypes()
    {
        this.AddCommands.Clear();
        this.AddCommands.Add(new MenuItem
        {
            Header = "Parameter",
            Command = this.parametersViewModel.AddItemCommand
        });
    }

    /// <summary>
    /// True only when none of the five mode flags is set.
    /// </summary>
    public bool CanNavigateToObject
    {
        get
        {
            return
                !this.IsInSchLibrary
                && !this.IsPlacing
                && !this.IsPrimitiveDefaults
                && !this.IsDragging
                && !this.IsDialogMode;
        }
    }

    /// <summary>
    /// The command parameter is the property name, which is passed on to
    /// NavigateToObjectsWithParameter together with every data object.
    /// </summary>
    public ICommand NavigateToObjectCommand
    {
        get
        {
            return this.navigateToObjectCommand ??=
                new RelayCommand<string>(NavigateToProperty);
        }
    }

    public ICommand NavigateToCoveredObjectCommand
    {
        get
        {
            return this.navigateToCoveredObjectCommand ??=
                new RelayCommand<IGraphicalObject>(NavigateToCoveredObject);
        } 
    }

    public ICommand ChooseFromLibraryCommand
    {
        get
        {
            // Can always execute. The action does nothing when there are no data objects.
            return this.chooseFromLibraryCommand ??= new RelayCommand(_ => { ChooseFromLibrary(); }, _ => true,
                nameof(ChooseFromLibraryCommand), this);
        }
    }

    public ICommand ValidateLinkCommand
    {
        get
        {
            // Can execute only while IsValidComponentSource accepts the currently selected source.
            return this.validateLinkCommand ??= new RelayCommand(_ => { ValidateLink(); }, IsValidComponentSource,
                nameof(ValidateLinkCommand), this);
        }
    }

    private void NavigateToProperty(string propertyName)
    {
        this.navigationSchService.NavigateToObjectsWithParameter(this.DataObjects, propertyName);
    }

    private void NavigateToCoveredObject(IGraphicalObject obj)
    {
        this.navigationSchService.NavigateToObject(obj, true);
    }

    /// <summary>
    /// The first data object performs the choice and receives all the others, so one library pick
    /// applies to the whole selection. The source caches are then reset so that Source, the source
    /// list and SelectedSource are read again.
    /// </summary>
    private void ChooseFromLibrary()
    {
        var component = this.DataObjects?.FirstOrDefault();
        if (component != null)
        {
            var otherComponents = this.DataObjects.Where(x => x != component).ToArray();
            component.ChooseFromLibrary(otherComponents);
            this.UpdateSource();
            this.UpdateComponentSource();
            this.OnPropertyChanged(nameof(this.DesignItemId));
            this.viewRepresentationService.ViewModelDialogPresented(this);
        }
    }

    /// <summary>
    /// Clears the cached Source so the next read pulls the new value from the data objects, then
    /// notifies bindings and dependent properties.
    /// </summary>
    void UpdateSource()
    {
        this.source = null;
        this.OnPropertyChanged(nameof(this.Source));
        this.UpdateDependentProperties(nameof(this.Source));
    }

    /// <summary>
    /// The suppression flag is held while AvailableComponentSources is invalidated and announced,
    /// so a bound selector pushing a value during the rebuild cannot start a relink. The flag is
    /// reset in finally even if GetComponentSource throws.
    /// </summary>
    void UpdateComponentSource()
    {
        this.suppressSelectedSourceChanged = true;
        try
        {
            this.availableComponent = null;
            this.OnPropertyChanged(nameof(this.AvailableComponentSources));

            this.selectedSource = null;
            this.selectedSource = this.GetComponentSource();
        }
        finally
        {
            this.suppressSelectedSourceChanged = false;
        }

        // Raised after the flag is cleared, so bindings read the recomputed selection.
        this.OnPropertyChanged(nameof(this.SelectedSource));
    }

    public ICollectionView AvailableComponentSources
    {
        get { return this.availableComponent ??= GetAvailableComponentSources(); }
    }

    /// <summary>
    /// Installed vaults are listed when there are any. Otherwise a single A365ExposureComponentInfo
    /// entry is used. The unknown entry is appended when the current source is not in that list and
    /// the objects are not in a vault. The result is the default collection view, grouped by
    /// GroupName.
    /// </summary>
    private ICollectionView GetAvailableComponentSources()
    {
        var availableSorces = new List<IComponentSource>();
        var availableVaults = this.VaultSource.GetInstalledVaults().ToList();
        if (availableVaults.Any())
        {
            availableSorces.AddRange(availableVaults);
        }
        else
        {
            availableSorces.Add(new A365ExposureComponentInfo());
        }

        // Contains uses the sources' equality. GetComponentSource can return a new UnknownInfo
        // instance, which may not match anything already in the list.
        if (!availableSorces.Contains(this.GetComponentSource()) && !this.VaultSource.IsInVault)
        {
            availableSorces.Add(this.GetUnknownSource());
        }

        var sourceView = CollectionViewSource.GetDefaultView(availableSorces);
        sourceView.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
        return sourceView;
    }

    private IComponentSource GetUnknownSource()
    {
        return this.unknownSource ??= new UnknownInfo(this.SourceLibraryName);
    }

    /// <summary>
    /// Resolves the selection's source in order. If any data object is invalid, a new UnknownInfo
    /// with a fixed label is returned. Otherwise library info is used when the objects are not in a
    /// vault and VaultGUID is empty, and vault info in all other cases. A null result falls back to
    /// the cached unknown source.
    /// </summary>
    IComponentSource GetComponentSource()
    {
        if (this.DataObjects != null)
        {
            if (this.DataObjects.Any(x => !x.IsValidObject()))
            {
                return new UnknownInfo("<Unknown Library>");
            }
        }

        IComponentSource sourceInfo;
        if (!VaultSource.IsInVault && string.IsNullOrEmpty(this.VaultGUID))
        {
            sourceInfo = this.LibrarySource.GetLibraryInfo();
        }
        else
        {
            sourceInfo = this.VaultSource.GetVaultInfo();
        }

        return sourceInfo ?? this.GetUnknownSource();
    }

    /// <summary>
    /// Only the first data object is validated. The timing is recorded in finally, so it is logged
    /// even when the method returns early because there are no objects.
    /// </summary>
    private void ValidateLink()
    {
        var stopwatch = this.StartRecordTime();
        try
        {
            var component = this.DataObjects?.FirstOrDefault();
            if (component == null)
            {
                return;
            }

            component.ValidateLink();
        }
        finally
        {
            this.StopRecordTime(stopwatch, nameof(this.ValidateLinkCommand));
        }
    }

    /// <summary>
    /// Rejects a null or unknown selection. A library source whose path contains "VaultGUID" in any
    /// letter case is also rejected when the objects are not in a vault. For example, a path
    /// containing "vaultguid" disables the command. Every other source is accepted.
    /// </summary>
    private bool IsValidComponentSource(object obj)
    {
        if (this.SelectedSource == null || this.SelectedSource is UnknownInfo)
        {
            return false;
        }

        if (!this.VaultSource.IsInVault &&
            this.SelectedSource is LibraryInfo libraryInfo &&
            libraryInfo.Path != null)
        {
            return libraryInfo.Path.IndexOf("VaultGUID", StringComparison.OrdinalIgnoreCase) < 0;
        }

        return true;
    }

    /// <summary>
    /// Yields only data objects whose IsAvailable is true. It is null, not empty, when there are no
    /// data objects.
    /// </summary>
    public IEnumerable<IVaultItemRevision> ItemRevisions
    {
        get { return this.DataObjects?.Where(x => x.IsAvailable); }
    }

    /// <summary>
    /// Parameterless form of EndUpdate, which always passes true. The SelectedSource setter uses it
    /// to close its BeginUpdate batch.
    /// </summary>
    public void EndUpdate()
    {
        this.EndUpdate(true);
    }

    public string DatabaseTableName { get; }

    /// <summary>
    /// Returns 0 rather than throwing when there are no data objects.
    /// </summary>
    public int GetDataObjectsCount()
    {
        return this.DataObjects?.Count() ?? 0;
    }

    /// <summary>
    /// These three first-object accessors need at least one data object. First throws on an empty
    /// sequence, and also on a null one.
    /// </summary>
    public ComponentSource GetFirstComponentSource()
    {
        return this.DataObjects.First().Source;
    }

    public string GetFirstComponentItemGuid()
    {
        return this.DataObjects.First().ItemGUID;
    }

    public string GetFirstComponentVaultGuid()
    {
        return this.DataObjects.First().VaultGUID;
    }

    public SchParameterWrapperCollection Parameters
    {
        get
        {
            return (SchParameterWrapperCollection)this.GetDataObjectPropertyValue(nameof(Parameters));
        }
    }

    /// <summary>
    /// Getter returns the cached field, which OnReload and UpdateComponentSource keep current.
    /// </summary>
    public IComponentSource SelectedSource
    {
        get => this.selectedSource;
        set
        {
            // A value equal to the current one, a null, an empty selection, an UnknownInfo or an
            // active suppression all return without relinking or notifying.
            if (Equals(this.selectedSource, value) || value == null)
            {
                return;
            }

            if (this.DataObjects == null || !this.DataObjects.Any() || value.GetType() == typeof(UnknownInfo)
                || this.suppressSelectedSourceChanged)
            {
                return;
            }

            bool result = false;
            // The flag is set for the duration of the relink, so a nested set caused by the
            // changes being made is ignored. BeginUpdate and EndUpdate bracket all the data-object
            // writes.
            this.suppressSelectedSourceChanged = true;
            try
            {
                this.BeginUpdate();
                try
                {
                    // Allows selection only when every object shares one DesignItemId. For
                    // example, two coverings with the same id give a distinct count of 1, so the
                    // result is true.
                    bool allowSelect = this.DataObjects.Select(x => x.DesignItemId).Distinct().Count() == 1;
                    if (value.SourceType == ComponentSource.Vault)
                    {
                        result = this.ChangeComponentsLibToVault(value, allowSelect);
                    }
                    else
                    {
                        result = this.ChangeComponentsLibToLibrary(value, allowSelect);
                    }

                    if (result)
                    {
                        this.Source = value.SourceType;
                    }
                }
                finally
                {
                    this.EndUpdate();
                }
            }
            finally
            {
                this.suppressSelectedSourceChanged = false;
            }

            // The field changes only on success. The notifications below fire either way, so a
            // selector that showed a rejected choice reads back the previous source.
            if (result)
            {
                this.selectedSource = value;
            }

            this.OnPropertyChanged(nameof(SelectedSource));
            this.OnPropertyChanged(nameof(IsVisibleVaultSource));
        }
    }

    /// <summary>
    /// The value is read lazily from the data objects and cached. A null value returns default
    /// without being cached, so it is read again next time. The setter notifies only on a real
    /// change.
    /// </summary>
    public ComponentSource Source
    {
        get
        {
            if (this.source == null)
            {
                var originalValue = this.GetDataObjectPropertyValue(nameof(Source));
                if (originalValue == null)
                {
                    return default;
                }
                this.source = (ComponentSource)originalValue;
            }
            return this.source.Value;
        }
        set
        {
            if (this.source != value)
            {
                this.source = value;
                OnPropertyChanged(nameof(Source));
                this.UpdateDependentProperties(nameof(Source));
            }
        }
    }

    /// <summary>
    /// The casts assume the caller has routed by SourceType. Vault sources go to the vault path and
    /// everything else to the library path, so a non-LibraryInfo here would throw. Both methods
    /// return false when there is no first object.
    /// </summary>
    private bool ChangeComponentsLibToLibrary(IComponentSource value, bool allowSelect)
    {
        var libraryInfo = (LibraryInfo)value;
        return this.DataObjects.FirstOrDefault()?.ChangeComponentLibraryToLibrary(this.DataObjects, libraryInfo.LibraryName, libraryInfo.TableName,
            allowSelect) ?? false;
    }

    private bool ChangeComponentsLibToVault(IComponentSource value, bool allowSelect)
    {
        var vaultInfo = (VaultInfo)value;
        return this.DataObjects.FirstOrDefault()?.ChangeComponentLibraryToVault(this.DataObjects, vaultInfo.Guid, allowSelect) ??
            false;
    }

    [ViewGeneratorIgnore]
    public override Type DataObjectType
    {
        get { return typeof(SchHarnessLayoutCoveringDataObject); }
    }

    /// <summary>
    /// Hides the base DataObjects with a typed view. Cast is lazy, so an element of the wrong type
    /// throws only when the sequence is enumerated.
    /// </summary>
    [ViewGeneratorIgnore]
    public new IEnumerable<SchHarnessLayoutCoveringDataObject> DataObjects
    {
        get { return base.DataObjectsInternal?.Cast<SchHarnessLayoutCoveringDataObject>(); }
        set
        {
            // Assigning the same sequence instance again does nothing and raises no notification.
            if (ReferenceEquals(base.DataObjectsInternal, value))
            {
                return;
            }
            base.DataObjectsInternal = value;
            OnPropertyChanged(nameof(DataObjects));
        }
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName
    {
        get { return Resources.HarnessLayoutCoveringText; }
    }

    /// <summary>
    /// Each property below is paired with a flag like this one. A set that arrives while the same
    /// property is still being written is dropped, and the flag is reset in finally so an exception
    /// cannot leave the property blocked.
    /// </summary>
    bool supressDesignator;
    public string Designator
    {
        get
        {
            return this.GetDesignator();
        }
        set
        {
            if (this.supressDesignator)
            {
                return;
            }

            try
            {
                this.supressDesignator = true;
                this.SetDesignator(value);
            }
            finally
            {
                this.supressDesignator = false;
            }
        }
    }

    bool supressComment;
    public string Comment
    {
        get
        {
            return this.GetComment();
        }
        set
        {
            if (this.supressComment)
            {
                return;
            }

            try
            {
                this.supressComment = true;
                this.SetComment(value);
            }
            finally
            {
                this.supressComment = false;
            }
        }
    }

    bool supressColor;
    [DisplayName("Border Color")]
    public uint Color
    {
        get
        {
            return this.GetColor();
        }
        set
        {
            if (this.supressColor)
            {
                return;
            }

            try
            {
                this.supressColor = true;
                this.SetColor(value);
            }
            finally
            {
                this.supressColor = false;
            }
        }
    }

    bool supressAreaColor;
    [DisplayName("Fill Color")]
    public uint AreaColor
    {
        get
        {
            return this.GetAreaColor();
        }
        set
        {
            if (this.supressAreaColor)
            {
                return;
            }

            try
            {
                this.supressAreaColor = true;
                this.SetAreaColor(value);
            }
            finally
            {
                this.supressAreaColor = false;
            }
        }
    }

    bool supressTransparent;
    public bool Transparent
    {
        get
        {
            return this.GetTransparent();
        }
        set
        {
            if (this.supressTransparent)
            {
                return;
            }

            try
            {
                this.supressTransparent = true;
                this.SetTransparent(value);
            }
            finally
            {
                this.supressTransparent = false;
            }
        }
    }

    bool supressThickness;
    public TSize Thickness
    {
        get
        {
            return this.GetThickness();
        }
        set
        {
            if (this.supressThickness)
            {
                return;
            }

            try
            {
                this.supressThickness = true;
                this.SetThickness(value);
            }
            finally
            {
                this.supressThickness = false;
            }
        }
    }

    bool supressBorderSize;
    public TSize BorderSize
    {
        get
        {
            return this.GetBorderSize();
        }
        set
        {
            if (this.supressBorderSize)
            {
                return;
            }

            try
            {
                this.supressBorderSize = true;
                this.SetBorderSize(value);
            }
            finally
            {
                this.supressBorderSize = false;
            }
        }
    }

    bool supressDesignatorVisible;
    public bool DesignatorVisible
    {
        get
        {
            return this.GetDesignatorVisible();
        }
        set
        {
            if (this.supressDesignatorVisible)
            {
                return;
            }

            try
            {
                this.supressDesignatorVisible = true;
                this.SetDesignatorVisible(value);
            }
            finally
            {
                this.supressDesignatorVisible = false;
            }
        }
    }

    bool supressDesignatorLocked;
    public bool DesignatorLocked
    {
        get
        {
            return this.GetDesignatorLocked();
        }
        set
        {
            if (this.supressDesignatorLocked)
            {
                return;
            }

            try
            {
                this.supressDesignatorLocked = true;
                this.SetDesignatorLocked(value);
            }
            finally
            {
                this.supressDesignatorLocked = false;
            }
        }
    }

    bool supressCommentVisible;
    public bool CommentVisible
    {
        get
        {
            return this.GetCommentVisible();
        }
        set
        {
            if (this.supressCommentVisible)
            {
                return;
            }

            try
            {
                this.supressCommentVisible = true;
                this.SetCommentVisible(value);
            }
            finally
            {
                this.supressCommentVisible = false;
            }
        }
    }

    bool supressCommentLocked;
    public bool CommentLocked
    {
        get
        {
            return this.GetCommentLocked();
        }
        set
        {
            if (this.supressCommentLocked)
            {
                return;
            }

            try
            {
                this.supressCommentLocked = true;
                this.SetCommentLocked(value);
            }
            finally
            {
                this.supressCommentLocked = false;
            }
        }
    }

    bool supressDesignItemId;
    [DisplayName("Design Item ID")]
    public string DesignItemId
    {
        get
        {
            return this.GetDesignItemId();
        }
        set
        {
            if (this.supressDesignItemId)
            {
                return;
            }

            try
            {
                this.supressDesignItemId = true;
                this.SetDesignItemId(value);
            }
            finally
            {
                this.supressDesignItemId = false;
            }
        }
    }

    bool supressSourceLibraryName;
    [DisplayName("Library Name")]
    public string SourceLibraryName
    {
        get
        {
            return this.GetSourceLibraryName();
        }
        set
        {
            if (this.supressSourceLibraryName)
            {
                return;
            }

            try
            {
                this.supressSourceLibraryName = true;
                this.SetSourceLibraryName(value);
            }
            finally
            {
                this.supressSourceLibraryName = false;
            }
        }
    }

    bool supressVaultGUID;
    public string VaultGUID
    {
        get
        {
            return this.GetVaultGUID();
        }
        set
        {
            if (this.supressVaultGUID)
            {
                return;
            }

            try
            {
                this.supressVaultGUID = true;
                this.SetVaultGUID(value);
            }
            finally
            {
                this.supressVaultGUID = false;
            }
        }
    }

    bool supressRevisionGUID;
    public string RevisionGUID
    {
        get
        {
            return this.GetRevisionGUID();
        }
        set
        {
            if (this.supressRevisionGUID)
            {
                return;
            }

            try
            {
                this.supressRevisionGUID = true;
                this.SetRevisionGUID(value);
            }
            finally
            {
                this.supressRevisionGUID = false;
            }
        }
    }

    bool supressItemGUID;
    public string ItemGUID
    {
        get
        {
            return this.GetItemGUID();
        }
        set
        {
            if (this.supressItemGUID)
            {
                return;
            }

            try
            {
                this.supressItemGUID = true;
                this.SetItemGUID(value);
            }
            finally
            {
                this.supressItemGUID = false;
            }
        }
    }

    /// <summary>
    /// LibraryIdentifier, LibraryPath, IsFilelessMode, PhysicalLength and LengthUnit are read-only,
    /// so they have no re-entry flag.
    /// </summary>
    public string LibraryIdentifier
    {
        get
        {
            return this.GetLibraryIdentifier();
        }
    }

    public string LibraryPath
    {
        get
        {
            return this.GetLibraryPath();
        }
    }

    public bool IsFilelessMode
    {
        get
        {
            return this.GetIsFilelessMode();
        }
    }

    bool supressBrush;
    public THarnessBrush Brush
    {
        get
        {
            return this.GetBrush();
        }
        set
        {
            if (this.supressBrush)
            {
                return;
            }

            try
            {
                this.supressBrush = true;
                this.SetBrush(value);
            }
            finally
            {
                this.supressBrush = false;
            }
        }
    }

    bool supressComponentKind;
    [DisplayName("Type")]
    public TComponentKind ComponentKind
    {
        get
        {
            return this.GetComponentKind();
        }
        set
        {
            if (this.supressComponentKind)
            {
                return;
            }

            try
            {
                this.supressComponentKind = true;
                this.SetComponentKind(value);
            }
            finally
            {
                this.supressComponentKind = false;
            }
        }
    }

    bool supressPhysicalStartPointDistance;
    /// <summary>
    /// Start distance, end distance and length are shown through the named length converter and
    /// hidden while placing.
    /// </summary>
    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<long> PhysicalStartPointDistance
    {
        get
        {
            return this.GetPhysicalStartPointDistance();
        }
        set
        {
            if (this.supressPhysicalStartPointDistance)
            {
                return;
            }

            try
            {
                this.supressPhysicalStartPointDistance = true;
                this.SetPhysicalStartPointDistance(value);
            }
            finally
            {
                this.supressPhysicalStartPointDistance = false;
            }
        }
    }

    bool supressPhysicalEndPointDistance;
    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<long> PhysicalEndPointDistance
    {
        get
        {
            return this.GetPhysicalEndPointDistance();
        }
        set
        {
            if (this.supressPhysicalEndPointDistance)
            {
                return;
            }

            try
            {
                this.supressPhysicalEndPointDistance = true;
                this.SetPhysicalEndPointDistance(value);
            }
            finally
            {
                this.supressPhysicalEndPointDistance = false;
            }
        }
    }

    [ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<long> PhysicalLength
    {
        get
        {
            return this.GetPhysicalLength();
        }
    }

    public THarnessLengthUnit LengthUnit
    {
        get
        {
            return this.GetLengthUnit();
        }
    }

    /// <summary>
    /// Every getter helper below returns the type's default when there are no data objects.
    /// Otherwise it casts whatever GetDataObjectPropertyValue returns for the named property. The
    /// value-type casts need a non-null boxed value of the matching type.
    /// </summary>
    string GetDesignator()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("Designator");
    }

    /// <summary>
    /// Every setter helper below writes the value to the data objects through the base, then raises
    /// its own property change.
    /// </summary>
    void SetDesignator(string newValue)
    {
        this.SetDataObjectPropertyValue("Designator", newValue);
        this.OnPropertyChanged(nameof(Designator));
    }

    string GetComment()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("Comment");
    }

    void SetComment(string newValue)
    {
        this.SetDataObjectPropertyValue("Comment", newValue);
        this.OnPropertyChanged(nameof(Comment));
    }

    uint GetColor()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (uint)this.GetDataObjectPropertyValue("Color");
    }

    void SetColor(uint newValue)
    {
        this.SetDataObjectPropertyValue("Color", newValue);
        this.OnPropertyChanged(nameof(Color));
    }

    uint GetAreaColor()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (uint)this.GetDataObjectPropertyValue("AreaColor");
    }

    void SetAreaColor(uint newValue)
    {
        this.SetDataObjectPropertyValue("AreaColor", newValue);
        this.OnPropertyChanged(nameof(AreaColor));
    }

    bool GetTransparent()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (bool)this.GetDataObjectPropertyValue("Transparent");
    }

    void SetTransparent(bool newValue)
    {
        this.SetDataObjectPropertyValue("Transparent", newValue);
        this.OnPropertyChanged(nameof(Transparent));
    }

    TSize GetThickness()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (TSize)this.GetDataObjectPropertyValue("Thickness");
    }

    void SetThickness(TSize newValue)
    {
        this.SetDataObjectPropertyValue("Thickness", newValue);
        this.OnPropertyChanged(nameof(Thickness));
    }

    TSize GetBorderSize()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (TSize)this.GetDataObjectPropertyValue("BorderSize");
    }

    void SetBorderSize(TSize newValue)
    {
        this.SetDataObjectPropertyValue("BorderSize", newValue);
        this.OnPropertyChanged(nameof(BorderSize));
    }

    bool GetDesignatorVisible()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (bool)this.GetDataObjectPropertyValue("DesignatorVisible");
    }

    void SetDesignatorVisible(bool newValue)
    {
        this.SetDataObjectPropertyValue("DesignatorVisible", newValue);
        this.OnPropertyChanged(nameof(DesignatorVisible));
    }

    bool GetDesignatorLocked()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (bool)this.GetDataObjectPropertyValue("DesignatorLocked");
    }

    void SetDesignatorLocked(bool newValue)
    {
        this.SetDataObjectPropertyValue("DesignatorLocked", newValue);
        this.OnPropertyChanged(nameof(DesignatorLocked));
    }

    bool GetCommentVisible()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (bool)this.GetDataObjectPropertyValue("CommentVisible");
    }

    void SetCommentVisible(bool newValue)
    {
        this.SetDataObjectPropertyValue("CommentVisible", newValue);
        this.OnPropertyChanged(nameof(CommentVisible));
    }

    bool GetCommentLocked()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (bool)this.GetDataObjectPropertyValue("CommentLocked");
    }

    void SetCommentLocked(bool newValue)
    {
        this.SetDataObjectPropertyValue("CommentLocked", newValue);
        this.OnPropertyChanged(nameof(CommentLocked));
    }

    string GetDesignItemId()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("DesignItemId");
    }

    void SetDesignItemId(string newValue)
    {
        this.SetDataObjectPropertyValue("DesignItemId", newValue);
        this.OnPropertyChanged(nameof(DesignItemId));
    }

    string GetSourceLibraryName()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("SourceLibraryName");
    }

    void SetSourceLibraryName(string newValue)
    {
        this.SetDataObjectPropertyValue("SourceLibraryName", newValue);
        this.OnPropertyChanged(nameof(SourceLibraryName));
    }

    string GetVaultGUID()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("VaultGUID");
    }

    void SetVaultGUID(string newValue)
    {
        this.SetDataObjectPropertyValue("VaultGUID", newValue);
        this.OnPropertyChanged(nameof(VaultGUID));
    }

    string GetRevisionGUID()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("RevisionGUID");
    }

    void SetRevisionGUID(string newValue)
    {
        this.SetDataObjectPropertyValue("RevisionGUID", newValue);
        this.OnPropertyChanged(nameof(RevisionGUID));
    }

    string GetItemGUID()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("ItemGUID");
    }

    void SetItemGUID(string newValue)
    {
        this.SetDataObjectPropertyValue("ItemGUID", newValue);
        this.OnPropertyChanged(nameof(ItemGUID));
    }

    string GetLibraryIdentifier()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("LibraryIdentifier");
    }

    string GetLibraryPath()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (string)this.GetDataObjectPropertyValue("LibraryPath");
    }

    bool GetIsFilelessMode()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (bool)this.GetDataObjectPropertyValue("IsFilelessMode");
    }

    THarnessBrush GetBrush()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (THarnessBrush)this.GetDataObjectPropertyValue("Brush");
    }

    void SetBrush(THarnessBrush newValue)
    {
        this.SetDataObjectPropertyValue("Brush", newValue);
        this.OnPropertyChanged(nameof(Brush));
    }

    TComponentKind GetComponentKind()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (TComponentKind)this.GetDataObjectPropertyValue("ComponentKind");
    }

    void SetComponentKind(TComponentKind newValue)
    {
        this.SetDataObjectPropertyValue("ComponentKind", newValue);
        this.OnPropertyChanged(nameof(ComponentKind));
    }

    /// <summary>
    /// The data value is read as a long and converted to SmartNumericValue&lt;long&gt;. The
    /// matching setter passes the SmartNumericValue itself to SetDataObjectPropertyValue.
    /// </summary>
    SmartNumericValue<long> GetPhysicalStartPointDistance()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (long)this.GetDataObjectPropertyValue("PhysicalStartPointDistance");
    }

    void SetPhysicalStartPointDistance(SmartNumericValue<long> newValue)
    {
        this.SetDataObjectPropertyValue("PhysicalStartPointDistance", newValue);
        this.OnPropertyChanged(nameof(PhysicalStartPointDistance));
    }

    SmartNumericValue<long> GetPhysicalEndPointDistance()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (long)this.GetDataObjectPropertyValue("PhysicalEndPointDistance");
    }

    void SetPhysicalEndPointDistance(SmartNumericValue<long> newValue)
    {
        this.SetDataObjectPropertyValue("PhysicalEndPointDistance", newValue);
        this.OnPropertyChanged(nameof(PhysicalEndPointDistance));
    }

    /// <summary>
    /// Read-only, so no setter helper writes the length. It is refreshed only when bindings read it
    /// again.
    /// </summary>
    SmartNumericValue<long> GetPhysicalLength()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (long)this.GetDataObjectPropertyValue("PhysicalLength");
    }

    THarnessLengthUnit GetLengthUnit()
    {
        if (base.DataObjectsInternal == null)
        {
            return default;
        }
        return (THarnessLengthUnit)this.GetDataObjectPropertyValue("LengthUnit");
    }

}
