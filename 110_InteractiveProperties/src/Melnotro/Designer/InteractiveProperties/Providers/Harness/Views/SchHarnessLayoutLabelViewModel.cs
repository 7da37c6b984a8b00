namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views;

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

using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
using global::InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;

using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.UI.Wrappers.SCH;

/// <summary>
/// The <see cref="SchHarnessLayoutLabelViewModel"/> object represents the view model which is bound to the view
/// for a harness layout label schematic object.
/// </summary>
[WarmUp]
public class SchHarnessLayoutLabelViewModel
    : SchGraphicalObjectViewModel,
    ISchParametrizedGroupViewModel, ISchComponentDataProvider,
    ISupplyChainDataSource, IVaultSource, ISchComponentData
{
    #region Member Fields

    private readonly INavigationSchService navigationSchService;
    private readonly IViewRepresentationService viewRepresentationService;
    private readonly SchParametersCollectionViewModel parametersViewModel;

    /// <summary>
    /// Null means the source list must be rebuilt on next read.
    /// </summary>
    private ICollectionView availableComponent;
    private IComponentSource selectedSource;

    private IComponentSource unknownSource;

    /// <summary>
    /// While true, SelectedSource ignores incoming values instead of relinking.
    /// </summary>
    private bool suppressSelectedSourceChanged;

    /// <summary>
    /// Cached Source value. Null means it must be re-read from the data objects.
    /// </summary>
    private ComponentSource? source;

    private ICommand navigateToObjectCommand;

    private RelayCommand chooseFromLibraryCommand;

    private RelayCommand validateLinkCommand;

    /// <summary>
    /// One re-entry flag per editable wrapper property, each used only by that property's setter.
    /// </summary>
    private bool supressX;
    private bool supressY;
    private bool supressDesignatorVisible;
    private bool supressDesignatorLocked;
    private bool supressRotation;
    private bool supressAlignment;
    private bool supressText;
    private bool supressCommentVisible;
    private bool supressCommentLocked;
    private bool supressShowOnlyFirstLine;
    private bool supressAreaColor;
    private bool supressVaultGUID;
    private bool supressRevisionGUID;
    private bool supressItemGUID;
    private bool supressDesignItemId;
    private bool supressSourceLibraryName;
    private bool supressComponentKind;

    #endregion Member Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    /// <param name="navigationSchService">An instance of a <see cref="INavigationSchService"/>-implementing type.</param>
    /// <param name="viewRepresentationService">An instance of a <see cref="IViewRepresentationService"/>-implementing type.</param>
    /// <param name="settingsService">The settings service.</param>
    /// <param name="analyticsService">The analytics service.</param>
    /// <param name="colorService">An instance of a <see cref="IColorService"/>-implementing type.</param>
    /// <param name="vaultHelperService">The vault helper service.</param>
    public SchHarnessLayoutLabelViewModel(INavigationSchService navigationSchService,
            IViewRepresentationService viewRepresentationService, ISettingsService settingsService, IAnalyticsService analyticsService, IColorService colorService, IVaultHelperService vaultHelperService)
    {
        this.navigationSchService = navigationSchService;
        this.viewRepresentationService = viewRepresentationService;
        // Created before ReloadCommandsTypes runs below, because the "Parameter" menu item takes
        // its command from this view model.
        this.parametersViewModel = new (this, navigationSchService, settingsService, analyticsService);

        this.LibrarySource = new LibrarySourceViewModel(this);
        this.VaultSource = new VaultSourceViewModel(this, "CB3C11C4-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService);
        this.ComponentIssuesViewModel = new(this);
        this.SupplyChainViewModel = new(this);
        this.AddCommands = [];

        this.ReloadCommandsTypes();
    }

    #endregion Constructers

    #region Properties

    public HashSet<string> PreferredParameters { get; } = new();
    /// <summary>
    /// Navigation is offered only for placed objects on a sheet, not in a library, while placing,
    /// for primitive defaults, while dragging or in dialog mode.
    /// </summary>
    public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

    public LibrarySourceViewModel LibrarySource { get; }

    public bool CanShowLessParameters => false;
    public bool CanAddParametersToFavorite => false;

    public bool IsLocketByImportToConstraintManager => false;

    IEnumerable<ISchParametrizedGroupDataObject> ISchParametrizedGroupViewModel.DataObjects => this.DataObjects;

    public SchSupplyChainViewModel SupplyChainViewModel { get; }

    public VaultSourceViewModel VaultSource { get; }

    /// <summary>
    /// False while VaultSource is null or the label is not in a vault.
    /// </summary>
    public bool IsVisibleVaultSource => this.VaultSource?.IsInVault ?? false;

    #endregion Properties
    #region Methods

    public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        => new List<Type> { typeof(global::InteractiveProperties.Providers.Harness.Views.Behaviors.HarnessLayoutLabelBehavior), };

    public override IPostprocessValueConverter? GetPostprocessValueConverter(string propertyName)
    {
        // Only Designator gets a post-processing converter. Every other property returns null.
        if (propertyName == "Designator")
        {
            return Providers.SCH.DataModel.ValueConverters.BackspaceRemovalValueConverter.Default;
        }
        return null;
    }

    public override string? DefaultFocusedPropertyName => "Designator";

    public string Designator
    {
        get => (string)GetDataObjectPropertyValue(nameof(Designator));
        set
        {
            // Only a changed value is written and announced, so re-setting the same designator
            // causes no write and no notification.
            if (!Equals(Designator, value))
            {
                SetDataObjectPropertyValue(nameof(Designator), value);
                OnPropertyChanged(nameof(Designator));
            }
        }
    }

    public string Comment
    {
        get => (string)GetDataObjectPropertyValue(nameof(Comment));
        set
        {
            if (!Equals(Comment, value))
            {
                SetDataObjectPropertyValue(nameof(Comment), value);
                OnPropertyChanged(nameof(Comment));
            }
        }
    }

    public ICommand NavigateToObjectCommand => this.navigateToObjectCommand ??= new RelayCommand<string>(this.NavigateToProperty);

    private void NavigateToProperty(string propertyName)
    {
        // Navigates across every selected object that has the given parameter, not just the first.
        this.navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
    }

    /// <summary>
    /// Always executable.
    /// </summary>
    public ICommand ChooseFromLibraryCommand => this.chooseFromLibraryCommand ??= new RelayCommand(_ => ChooseFromLibrary(), _ => true,
            nameof(ChooseFromLibraryCommand), this);

    /// <summary>
    /// Enabled only when IsValidComponentSource accepts the current SelectedSource.
    /// </summary>
    public ICommand ValidateLinkCommand => this.validateLinkCommand ??= new RelayCommand(_ => ValidateLink(), IsValidComponentSource,
            nameof(ValidateLinkCommand), this);

    private void ChooseFromLibrary()
    {
        // The first selected object runs the library choice and receives the others, so one dialog
        // applies to the whole selection.
        var current = this.DataObjects?.FirstOrDefault();
        if (current is not null)
        {
            var others = DataObjects.Where(x => x != current).ToArray();
            current.ChooseFromLibrary(others);
            // After the choice, the cached Source is cleared, the source list rebuilt and
            // DesignItemId re-read, since all of them may have changed.
            UpdateSource();
            UpdateComponentSource();
            OnPropertyChanged(nameof(DesignItemId));
            // The view service is told a dialog was shown for this view model.
            viewRepresentationService.ViewModelDialogPresented(this);
        }
    }

    private void UpdateSource()
    {
        // Clearing the cache makes the next Source read go back to the data objects.
        source = null;
        OnPropertyChanged(nameof(Source));
        UpdateDependentProperties(nameof(Source));
    }

    private void UpdateComponentSource()
    {
        // Set while the source list is rebuilt. Clearing the list makes the combo box push a value
        // back, and this flag makes the setter ignore it instead of relinking.
        this.suppressSelectedSourceChanged = true;
        // Dropping the cached view makes the next read of AvailableComponentSources build a fresh
        // list. The notification below triggers that read.
        this.availableComponent = null;
        OnPropertyChanged(nameof(AvailableComponentSources));

        this.selectedSource = null;
        this.selectedSource = GetComponentSource();
        // Cleared before SelectedSource is announced, so later user choices are handled normally.
        this.suppressSelectedSourceChanged = false;

        OnPropertyChanged(nameof(SelectedSource));
    }

    public ICollectionView AvailableComponentSources => this.availableComponent ??= GetAvailableComponentSources();

    private ICollectionView GetAvailableComponentSources()
    {
        var availableSources = new List<IComponentSource>();

        var vaults = VaultSource.GetInstalledVaults().ToList();

        // Installed vaults are listed first. When none is installed, the list holds a single
        // A365ExposureComponentInfo entry instead.
        if (vaults.Any())
        {
            availableSources.AddRange(vaults);
        }
        else
        {
            availableSources.Add(new A365ExposureComponentInfo());
        }

        // The current source is appended as an "unknown" entry when it is not in the list and the
        // label is not in a vault. This lets the combo box still show the current link.
        if (!availableSources.Contains(GetComponentSource()) && !VaultSource.IsInVault)
        {
            availableSources.Add(GetUnknownSource());
        }

        var collectionView = CollectionViewSource.GetDefaultView(availableSources);
        // Entries are grouped by GroupName for display.
        collectionView.GroupDescriptions.Add(new PropertyGroupDescription(nameof(IComponentSource.GroupName)));

        return collectionView;
    }

    private IComponentSource GetUnknownSource()
    {
        // Cached on first use with the library name current at that time. Later name changes do
        // not alter the cached entry until the view model is rebuilt.
        return this.unknownSource ??= new UnknownInfo(this.SourceLibraryName);
    }

    private IComponentSource GetComponentSource()
    {
        if (DataObjects is not null)
        {
            // If any selected object is not valid, a fresh "<Unknown Library>" entry is returned
            // and the vault/library lookup is skipped.
            if (DataObjects.Any(x => !x.IsValidObject()))
            {
                return new UnknownInfo("<Unknown Library>");
            }
        }

        // A vault source is used when the label is in a vault or has a non-empty vault GUID.
        // Otherwise the library source is used. If the lookup yields null, it falls back to the
        // cached unknown entry.
        return (VaultSource.IsInVault || !String.IsNullOrEmpty(VaultGUID) ? (IComponentSource)VaultSource.GetVaultInfo() : LibrarySource.GetLibraryInfo()) ?? GetUnknownSource();
    }

    private void ValidateLink()
    {
        var startTime = this.StartRecordTime();
        try
        {
            // With no data objects or an empty selection nothing is validated. Otherwise only the
            // first selected object validates its link.
            var o = DataObjects;
            if (o is null)
            {
                return;
            }

            var component = o.FirstOrDefault();
            if (component is null)
            {
                return;
            }

            component.ValidateLink();
        }
        finally
        {
            // The elapsed time is recorded in finally, so early returns and exceptions are timed
            // as well.
            this.StopRecordTime(startTime, nameof(this.ValidateLinkCommand));
        }
    }

    private bool IsValidComponentSource(object obj)
    {
        // CanExecute for ValidateLinkCommand. A missing source or an UnknownInfo entry never
        // allows validation.
        if (SelectedSource == null || SelectedSource is UnknownInfo)
        {
            return false;
        }

        // Outside a vault, a library whose path contains "vaultguid" is refused. Both sides are
        // lower-cased, so case does not matter. A null path is allowed.
        if (!VaultSource.IsInVault)
        {
            if (SelectedSource is LibraryInfo library)
            {
                return !(library.Path?.ToLower().Contains("VaultGUID".ToLower()) ?? false);
            }
        }

        return true;
    }

    /// <summary>
    /// Gets the value of the parameters property of the data object being represented. If more than one
    /// data object is being represented, then the value of the parameters property of the
    /// first data object in the collection of data objects being represented is returned.
    /// </summary>
    [ViewGeneratorIgnore]
    public SchParameterWrapperCollection Parameters => (SchParameterWrapperCollection)this.GetDataObjectPropertyValue(nameof(this.Parameters));

    /// <summary>
    /// Gets the parameters view model of the data object being represented. If more than one
    /// data object is being represented, then the parameters view model of the
    /// first data object in the collection of data objects being represented is returned.
    /// </summary>
    [HiddenForMultiselectionDissimilarObjects]
    public SchParametersCollectionViewModel ParametersViewModel => this.parametersViewModel;

    public SchComponentIssuesViewModel ComponentIssuesViewModel { get; }

    /// <summary>
    /// Supply-chain data is hidden in fileless mode. OnReload also skips reloading it then.
    /// </summary>
    public bool IsSupplyChainVisible => !IsFilelessMode;

    private CancellationTokenSource vaultSourceCancelTokenSource = new ();

    /// <summary>
    /// This is called to conduct reloading of this view model (presumably due
    /// to having changed the selected primitives in the schematic).
    /// </summary>
    protected override async void OnReload()
    {
        // A reload while a parameter is being edited returns at once, so the edit in progress is
        // not thrown away.
        if (this.parametersViewModel is not null && this.parametersViewModel.IsEditing)
        {
            return;
        }

        // The parameter selection is saved and the items cleared here. They are restored after
        // ReloadParameters below, so the selection survives the reload.
        if (this.parametersViewModel is not null && this.parametersViewModel.IsItems)
        {
            this.parametersViewModel.SaveSelectedItems();
            this.parametersViewModel.ClearItems();
        }

        base.OnReload();

        ComponentIssuesViewModel.Reload();

        // Assigned to the field, bypassing the setter, so a reload only shows the current link and
        // never relinks anything.
        this.selectedSource = GetComponentSource();
        this.suppressSelectedSourceChanged = false;
        OnPropertyChanged(nameof(SelectedSource));

        // A vault load still running for the previous selection is cancelled. A new token source
        // is made so the load started at the end of this reload is not cancelled at birth.
        if (VaultSource.IsLoading)
        {
            vaultSourceCancelTokenSource.Cancel();
            vaultSourceCancelTokenSource = new CancellationTokenSource();
        }
        if (this.parametersViewModel is not null)
        {
            this.parametersViewModel.ReloadParameters();
            this.parametersViewModel.NotifyPropertiesChanged();
            this.parametersViewModel.RestoreSelectedItems();
        }

        ReloadCommandsTypes();

        // No supply-chain reload in fileless mode. When it runs, it finishes before the vault data
        // load starts.
        if (IsSupplyChainVisible)
        {
            await ReloadSupplyChainAsync();
        }

        // Always uses the current token source, which may be the one just replaced above.
        await VaultSource.LoadDataAsync(vaultSourceCancelTokenSource.Token);
    }


    private Task ReloadSupplyChainAsync()
    {
        return this.SupplyChainViewModel.ReloadAsync();
    }

    #region Parameters

    public ObservableCollection<MenuItem> AddCommands { get; }

    private void ReloadCommandsTypes()
    {
        // Cleared first so repeated reloads do not add a second "Parameter" item.
        this.AddCommands.Clear();
        this.AddCommands.Add(new() { Header = "Parameter", Command = parametersViewModel.AddItemCommand });
    }
    #endregion Parameters

  
    /// <summary>
    /// DataObjects must be set. An empty selection gives 0.
    /// </summary>
    public int GetDataObjectsCount()
    {
        return this.DataObjects.Count();
    }

    public ComponentSource GetFirstComponentSource()
    {
        // Needs at least one data object. First() throws on an empty selection.
        return this.DataObjects.First().Source;
    }

    public string GetFirstComponentItemGuid()
    {
        return string.Empty;
    }

    public string GetFirstComponentVaultGuid()
    {
        return string.Empty;
    }

    /// <summary>
    /// Null when DataObjects is null. Otherwise only objects marked available are listed.
    /// </summary>
    public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjects?.Where(x => x.IsAvailable);

    public void EndUpdate()
    {
        // This overload always records statistics for the update batch.
        EndUpdate(true);
    }

    public IComponentSource SelectedSource
    {
        get => this.selectedSource;
        set
        {
            // Ignores null or unchanged values. Otherwise this is the only path that relinks the
            // selected labels to another library or vault. The selected source is committed only
            // if the relink reports success.
            if (!Equals(this.selectedSource, value) && value != null)
            {
                // Nothing happens with no selection, with an UnknownInfo entry, or while a rebuild
                // or an earlier change holds the suppress flag. So the placeholder "unknown" entry
                // and values pushed back by the combo box during a rebuild never trigger a relink.
                if (DataObjects == null || !DataObjects.Any() || value.GetType() == typeof(UnknownInfo) || suppressSelectedSourceChanged)
                {
                    return;
                }

                // Blocks re-entry while the relink runs. Bindings refreshed by the change may
                // write SelectedSource back before this call returns.
                suppressSelectedSourceChanged = true;
                BeginUpdate();
                var success = false;
                try
                {
                    // Selection inside the library is allowed only when every selected label
                    // shares one design item ID. For example, "J1","J1" gives true and "J1","J2"
                    // gives false.
                    var allowSelect = DataObjects.Select(x => x.DesignItemId).Distinct().Count() == 1;

                    success = value.SourceType == ComponentSource.Vault
                        ? ChangeComponentsLibToVault(value, allowSelect)
                        : ChangeComponentsLibToLibrary(value, allowSelect);

                    if (success)
                    {
                        // Updates only the cached Source and its dependants. The data objects were
                        // already changed by the relink call.
                        Source = value.SourceType;
                    }
                }
                finally
                {
                    // Runs in finally so the update batch is always closed and the suppress flag
                    // always cleared, even if the relink throws.
                    EndUpdate();
                    suppressSelectedSourceChanged = false;
                }

                if (success)
                {
                    this.selectedSource = value;
                }

                // Raised even on failure. The bound control then reads back the old selectedSource
                // and reverts the shown choice.
                OnPropertyChanged(nameof(SelectedSource));
                // A relink can move the label into or out of a vault, which changes whether the
                // vault section is shown.
                OnPropertyChanged(nameof(IsVisibleVaultSource));
            }
        }
    }

    public ComponentSource Source
    {
        get
        {
            // Source is read from the data objects once and cached. UpdateSource clears the cache.
            if (!source.HasValue)
            {
                var propertyValue = GetDataObjectPropertyValue("Source");
                // A null property value returns the enum default without caching, so the next read
                // asks the data objects again.
                if (propertyValue is null)
                {
                    return default;
                }

                source = (ComponentSource)propertyValue;
            }

            return source.Value;
        }

        set
        {
            // The setter changes only the cache and notifies dependants. It does not write to the
            // data objects.
            if (source != value)
            {
                source = value;
                OnPropertyChanged(nameof(Source));
                UpdateDependentProperties(nameof(Source));
            }
        }
    }

    private bool ChangeComponentsLibToLibrary(IComponentSource value, bool allowSelect)
    {
        // The cast assumes a non-vault source is a LibraryInfo. The first object performs the
        // change for every selected object.
        var library = (LibraryInfo)value;
        var component = DataObjects.FirstOrDefault();
        // Returns false when there is no selected object.
        return component?.ChangeComponentLibraryToLibrary(DataObjects, library.LibraryName, library.TableName, allowSelect) ?? false;
    }

    private bool ChangeComponentsLibToVault(IComponentSource value, bool allowSelect)
    {
        // Reached only for sources whose SourceType is Vault, and these are cast to VaultInfo.
        var vault = (VaultInfo)value;
        var component = DataObjects.FirstOrDefault();
        return component?.ChangeComponentLibraryToVault(DataObjects, vault.Guid, allowSelect) ?? false;
    }

    public string DatabaseTableName { get; }

    #endregion Methods

    #region DataObject Wrapper Properties

    [ViewGeneratorIgnore]
    public override Type DataObjectType => typeof(SchHarnessLayoutLabelDataObject);

    [ViewGeneratorIgnore]
    public IEnumerable<SchHarnessLayoutLabelDataObject> DataObjects
    {
        // Null while no data objects are set. Every item must be a SchHarnessLayoutLabelDataObject
        // or the cast throws on enumeration.
        get => this.DataObjectsInternal?.Cast<SchHarnessLayoutLabelDataObject>();
        set
        {
            // Compared by reference, so assigning the same collection instance does not raise a
            // change notification.
            if (DataObjectsInternal == value)
            {
                return;
            }

            DataObjectsInternal = value;
            OnPropertyChanged(nameof(this.DataObjects));
        }
    }

    [ViewGeneratorIgnore]
    public override string DataObjectTypeDisplayName => global::InteractiveProperties.Providers.Harness.Views.Properties.Resources.LayoutLabelText;

    #region Base properties

    /// <summary>
    /// Gets or sets the wrapper for the X property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    [Contracts.ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> X
    {
        get
        {
            return this.GetX();
        }

        set
        {
            // Each wrapper setter holds its own supress flag while writing. A binding that writes
            // back during the change notification is then ignored instead of recursing.
            if (this.supressX == false)
            {
                try
                {
                    this.supressX = true;

                    this.SetX(value);
                }
                finally
                {
                    this.supressX = false;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the wrapper for the Y property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    [Contracts.ConverterType("SchLengthValueConverter")]
    [HiddenWhenPlacing]
    public SmartNumericValue<int> Y
    {
        get
        {
            return this.GetY();
        }

        set
        {
            if (this.supressY == false)
            {
                try
                {
                    this.supressY = true;

                    this.SetY(value);
                }
                finally
                {
                    this.supressY = false;
                }
            }
        }
    }

    #endregion
    #region Text Properties

    /// <summary>
    /// Gets or sets the wrapper for the DesignatorVisible property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public bool DesignatorVisible
    {
        get
        {
            return this.GetDesignatorVisible();
        }

        set
        {
            if (this.supressDesignatorVisible == false)
            {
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
    }

    public bool DesignatorLocked
    {
        get
        {
            return this.GetDesignatorLocked();
        }

        set
        {
            if (this.supressDesignatorLocked == false)
            {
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
    }


    #endregion

    /// <summary>
    /// Gets or sets the wrapper for the Rotation property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public Rt_Schematic.TRotationBy90 Rotation
    {
        get
        {
            return this.GetRotation();
        }

        set
        {
            if (this.supressRotation == false)
            {
                try
                {
                    this.supressRotation = true;

                    this.SetRotation(value);
                }
                finally
                {
                    this.supressRotation = false;
                }
            }
        }
    }

    /// <summary>
    /// Gets the wrapper for the Font property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public Providers.SCH.DataModel.SchFontWrapper Font => this.GetFont();

    /// <summary>
    /// Gets or sets the wrapper for the Alignment property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public Rt_Schematic.THorizontalAlign Alignment
    {
        get
        {
            return this.GetAlignment();
        }

        set
        {
            if (this.supressAlignment == false)
            {
                try
                {
                    this.supressAlignment = true;

                    this.SetAlignment(value);
                }
                finally
                {
                    this.supressAlignment = false;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the wrapper for the Text property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public string Text
    {
        get
        {
            return this.GetText();
        }

        set
        {
            if (this.supressText == false)
            {
                try
                {
                    this.supressText = true;

                    this.SetText(value);
                }
                finally
                {
                    this.supressText = false;
                }
            }
        }
    }

    public bool CommentVisible
    {
        get
        {
            return this.GetCommentVisible();
        }

        set
        {
            if (this.supressCommentVisible == false)
            {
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
    }

    public bool CommentLocked
    {
        get
        {
            return this.GetCommentLocked();
        }

        set
        {
            if (this.supressCommentLocked == false)
            {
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
    }

    public bool ShowOnlyFirstLine
    {
        get
        {
            return this.GetShowOnlyFirstLine();
        }

        set
        {
            if (this.supressShowOnlyFirstLine == false)
            {
                try
                {
                    this.supressShowOnlyFirstLine = true;

                    this.SetShowOnlyFirstLine(value);
                }
                finally
                {
                    this.supressShowOnlyFirstLine = false;
                }
            }
        }
    }

    /// <summary>
    /// Gets or sets the wrapper for the AreaColor property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public uint AreaColor
    {
        get
        {
            return this.GetAreaColor();
        }

        set
        {
            if (this.supressAreaColor == false)
            {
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
    }

    /// <summary>
    /// Gets or sets the wrapper for the VaultGUID property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public string VaultGUID
    {
        get
        {
            return this.GetVaultGUID();
        }

        set
        {
            if (this.supressVaultGUID == false)
            {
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
    }

    /// <summary>
    /// Gets or sets the wrapper for the RevisionGUID property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public string RevisionGUID
    {
        get
        {
            return this.GetRevisionGUID();
        }

        set
        {
            if (this.supressRevisionGUID == false)
            {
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
    }

    /// <summary>
    /// Gets or sets the wrapper for the ItemGUID property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public string ItemGUID
    {
        get
        {
            return this.GetItemGUID();
        }

        set
        {
            if (this.supressItemGUID == false)
            {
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
    }

    /// <summary>
    /// Gets the wrapper for the LibraryIdentifier property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public string LibraryIdentifier => this.GetLibraryIdentifier();

    /// <summary>
    /// Gets the wrapper for the LibraryPath property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public string LibraryPath => this.GetLibraryPath();

    /// <summary>
    /// Gets or sets the wrapper for the DesignItemId property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    [DisplayName("Design Item ID")]
    public string DesignItemId
    {
        get
        {
            return this.GetDesignItemId();
        }

        set
        {
            if (this.supressDesignItemId == false)
            {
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
    }

    /// <summary>
    /// Gets or sets the wrapper for the SourceLibraryName property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    [DisplayName("Library Name")]
    public string SourceLibraryName
    {
        get
        {
            return this.GetSourceLibraryName();
        }

        set
        {
            if (this.supressSourceLibraryName == false)
            {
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
    }

    /// <summary>
    /// Gets the wrapper for the IsFilelessMode property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    public bool IsFilelessMode => this.GetIsFilelessMode();

    /// <summary>
    /// Gets or sets the wrapper for the ComponentKind property of the <see cref="SchHarnessLayoutLabelViewModel"/> object.
    /// </summary>
    [DisplayName("Type")]
    public RT_Workspace.TComponentKind ComponentKind
    {
        get
        {
            return this.GetComponentKind();
        }

        set
        {
            if (this.supressComponentKind == false)
            {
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
    }

    /// <summary>
    /// Gets the Basic value of the X property of the data object being represented.
    /// </summary>
    private Contracts.Common.SmartNumericValue<int> GetX()
    {
        // With no data objects the position is null, not zero. The int read from the data object
        // is converted to SmartNumericValue<int> on return.
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (int)this.GetDataObjectPropertyValue(nameof(this.X));
    }

    /// <summary>
    /// Sets the Basic value of the X property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new X value for the data object.
    /// </param>
    private void SetX(Contracts.Common.SmartNumericValue<int> newValue)
    {
        SetDataObjectPropertyValue(nameof(this.X), newValue);
        OnPropertyChanged(nameof(this.X));
    }

    /// <summary>
    /// Gets the Basic value of the Y property of the data object being represented.
    /// </summary>
    private Contracts.Common.SmartNumericValue<int> GetY()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (int)this.GetDataObjectPropertyValue(nameof(this.Y));
    }

    /// <summary>
    /// Sets the Basic value of the Y property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new Y value for the data object.
    /// </param>
    private void SetY(Contracts.Common.SmartNumericValue<int> newValue)
    {
        SetDataObjectPropertyValue(nameof(this.Y), newValue);
        OnPropertyChanged(nameof(this.Y));
    }

    /// <summary>
    /// Gets the Basic value of the DesignatorVisible property of the data object being represented.
    /// </summary>
    private bool GetDesignatorVisible()
    {
        // With no data objects, flags read as false, enums as their default, strings and wrappers
        // as null, and AreaColor as 0.
        if (this.DataObjectsInternal is null)
        {
            return false;
        }

        return (bool)this.GetDataObjectPropertyValue(nameof(this.DesignatorVisible));
    }

    /// <summary>
    /// Sets the Basic value of the DesignatorVisible property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new DesignatorVisible value for the data object.
    /// </param>
    private void SetDesignatorVisible(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(this.DesignatorVisible), newValue);
        OnPropertyChanged(nameof(this.DesignatorVisible));
    }

    /// <summary>
    /// Gets the Basic value of the DesignatorLocked property of the data object being represented.
    /// </summary>
    private bool GetDesignatorLocked()
    {
        if (this.DataObjectsInternal is null)
        {
            return false;
        }

        return (bool)this.GetDataObjectPropertyValue(nameof(this.DesignatorLocked));
    }

    /// <summary>
    /// Sets the Basic value of the DesignatorLocked property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new DesignatorLocked value for the data object.
    /// </param>
    private void SetDesignatorLocked(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(this.DesignatorLocked), newValue);
        OnPropertyChanged(nameof(this.DesignatorLocked));
    }

    /// <summary>
    /// Gets the Basic value of the Rotation property of the data object being represented.
    /// </summary>
    private Rt_Schematic.TRotationBy90 GetRotation()
    {
        if (this.DataObjectsInternal is null)
        {
            return default(Rt_Schematic.TRotationBy90);
        }

        return (Rt_Schematic.TRotationBy90)this.GetDataObjectPropertyValue(nameof(this.Rotation));
    }

    /// <summary>
    /// Sets the Basic value of the Rotation property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new Rotation value for the data object.
    /// </param>
    private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
    {
        SetDataObjectPropertyValue(nameof(this.Rotation), newValue);
        OnPropertyChanged(nameof(this.Rotation));
    }

    /// <summary>
    /// Gets the Basic value of the Font property of the data object being represented.
    /// </summary>
    private Providers.SCH.DataModel.SchFontWrapper GetFont()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (Providers.SCH.DataModel.SchFontWrapper)this.GetDataObjectPropertyValue(nameof(this.Font));
    }

    /// <summary>
    /// Gets the Basic value of the Alignment property of the data object being represented.
    /// </summary>
    private Rt_Schematic.THorizontalAlign GetAlignment()
    {
        if (this.DataObjectsInternal is null)
        {
            return default(Rt_Schematic.THorizontalAlign);
        }

        return (Rt_Schematic.THorizontalAlign)this.GetDataObjectPropertyValue(nameof(this.Alignment));
    }

    /// <summary>
    /// Sets the Basic value of the Alignment property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new Alignment value for the data object.
    /// </param>
    private void SetAlignment(Rt_Schematic.THorizontalAlign newValue)
    {
        SetDataObjectPropertyValue(nameof(this.Alignment), newValue);
        OnPropertyChanged(nameof(this.Alignment));
    }

    /// <summary>
    /// Gets the Basic value of the Text property of the data object being represented.
    /// </summary>
    private string GetText()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.Text));
    }

    /// <summary>
    /// Sets the Basic value of the Text property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new Text value for the data object.
    /// </param>
    private void SetText(string newValue)
    {
        SetDataObjectPropertyValue(nameof(this.Text), newValue);
        OnPropertyChanged(nameof(this.Text));
    }

    private bool GetCommentVisible()
    {
        if (this.DataObjectsInternal is null)
        {
            return false;
        }

        return (bool)this.GetDataObjectPropertyValue(nameof(this.CommentVisible));
    }

    private void SetCommentVisible(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(this.CommentVisible), newValue);
        OnPropertyChanged(nameof(this.CommentVisible));
    }

    private bool GetCommentLocked()
    {
        if (this.DataObjectsInternal is null)
        {
            return false;
        }

        return (bool)this.GetDataObjectPropertyValue(nameof(this.CommentLocked));
    }

    private void SetCommentLocked(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(this.CommentLocked), newValue);
        OnPropertyChanged(nameof(this.CommentLocked));
    }

    private bool GetShowOnlyFirstLine()
    {
        if (this.DataObjectsInternal is null)
        {
            return false;
        }

        return (bool)this.GetDataObjectPropertyValue(nameof(this.ShowOnlyFirstLine));
    }

    private void SetShowOnlyFirstLine(bool newValue)
    {
        SetDataObjectPropertyValue(nameof(this.ShowOnlyFirstLine), newValue);
        OnPropertyChanged(nameof(this.ShowOnlyFirstLine));
    }

    /// <summary>
    /// Gets the Basic value of the AreaColor property of the data object being represented.
    /// </summary>
    private uint GetAreaColor()
    {
        if (this.DataObjectsInternal is null)
        {
            return 0u;
        }

        return (uint)this.GetDataObjectPropertyValue(nameof(this.AreaColor));
    }

    /// <summary>
    /// Sets the Basic value of the AreaColor property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new AreaColor value for the data object.
    /// </param>
    private void SetAreaColor(uint newValue)
    {
        SetDataObjectPropertyValue(nameof(this.AreaColor), newValue);
        OnPropertyChanged(nameof(this.AreaColor));
    }

    /// <summary>
    /// Gets the Basic value of the VaultGUID property of the data object being represented.
    /// </summary>
    private string GetVaultGUID()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.VaultGUID));
    }

    /// <summary>
    /// Sets the Basic value of the VaultGUID property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new VaultGUID value for the data object.
    /// </param>
    private void SetVaultGUID(string newValue)
    {
        SetDataObjectPropertyValue(nameof(this.VaultGUID), newValue);
        OnPropertyChanged(nameof(this.VaultGUID));
    }

    /// <summary>
    /// Gets the Basic value of the RevisionGUID property of the data object being represented.
    /// </summary>
    private string GetRevisionGUID()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.RevisionGUID));
    }

    /// <summary>
    /// Sets the Basic value of the RevisionGUID property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new RevisionGUID value for the data object.
    /// </param>
    private void SetRevisionGUID(string newValue)
    {
        SetDataObjectPropertyValue(nameof(this.RevisionGUID), newValue);
        OnPropertyChanged(nameof(this.RevisionGUID));
    }

    /// <summary>
    /// Gets the Basic value of the ItemGUID property of the data object being represented.
    /// </summary>
    private string GetItemGUID()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.ItemGUID));
    }

    /// <summary>
    /// Sets the Basic value of the ItemGUID property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new ItemGUID value for the data object.
    /// </param>
    private void SetItemGUID(string newValue)
    {
        SetDataObjectPropertyValue(nameof(this.ItemGUID), newValue);
        OnPropertyChanged(nameof(this.ItemGUID));
    }

    /// <summary>
    /// Gets the Basic value of the LibraryIdentifier property of the data object being represented.
    /// </summary>
    private string GetLibraryIdentifier()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.LibraryIdentifier));
    }

    /// <summary>
    /// Gets the Basic value of the LibraryPath property of the data object being represented.
    /// </summary>
    private string GetLibraryPath()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.LibraryPath));
    }

    /// <summary>
    /// Gets the Basic value of the DesignItemId property of the data object being represented.
    /// </summary>
    private string GetDesignItemId()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.DesignItemId));
    }

    /// <summary>
    /// Sets the Basic value of the DesignItemId property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new DesignItemId value for the data object.
    /// </param>
    private void SetDesignItemId(string newValue)
    {
        SetDataObjectPropertyValue(nameof(this.DesignItemId), newValue);
        OnPropertyChanged(nameof(this.DesignItemId));
    }

    /// <summary>
    /// Gets the Basic value of the SourceLibraryName property of the data object being represented.
    /// </summary>
    private string GetSourceLibraryName()
    {
        if (this.DataObjectsInternal is null)
        {
            return null;
        }

        return (string)this.GetDataObjectPropertyValue(nameof(this.SourceLibraryName));
    }

    /// <summary>
    /// Sets the Basic value of the SourceLibraryName property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new SourceLibraryName value for the data object.
    /// </param>
    private void SetSourceLibraryName(string newValue)
    {
        SetDataObjectPropertyValue(nameof(this.SourceLibraryName), newValue);
        OnPropertyChanged(nameof(this.SourceLibraryName));
    }

    /// <summary>
    /// Gets the Basic value of the IsFilelessMode property of the data object being represented.
    /// </summary>
    private bool GetIsFilelessMode()
    {
        if (this.DataObjectsInternal is null)
        {
            return false;
        }

        return (bool)this.GetDataObjectPropertyValue(nameof(this.IsFilelessMode));
    }

    /// <summary>
    /// Gets the Basic value of the ComponentKind property of the data object being represented.
    /// </summary>
    private RT_Workspace.TComponentKind GetComponentKind()
    {
        if (this.DataObjectsInternal is null)
        {
            return default(RT_Workspace.TComponentKind);
        }

        return (RT_Workspace.TComponentKind)this.GetDataObjectPropertyValue(nameof(this.ComponentKind));
    }

    /// <summary>
    /// Sets the Basic value of the ComponentKind property of the data object being represented.
    /// </summary>
    /// <param name="newValue">
    /// The new ComponentKind value for the data object.
    /// </param>
    private void SetComponentKind(RT_Workspace.TComponentKind newValue)
    {
        SetDataObjectPropertyValue(nameof(this.ComponentKind), newValue);
        OnPropertyChanged(nameof(this.ComponentKind));
    }

    #endregion
}
