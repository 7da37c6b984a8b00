/*
 * View model for the Source property of the selected schematic objects. It exposes which vault or
 * other component source they come from and the grouped list of sources to choose from. The
 * constructor sets the initial selection from the first available item revision, and the source
 * list is built lazily on first access and then cached. Both depend on ItemRevisions, which
 * filters the checked data objects down to the available ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.Vault;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.Interfaces.VaultService;
using IVaultSource = Melnotro.Edp.Interfaces.VaultService.IVaultSource;

namespace InteractiveProperties.Providers.SCH.Views.NewWorkflow.ViewModels;

internal class VaultSourceViewModel : SchPropertyViewModelBase<IVaultSourceDataObject>, IVaultSource
{
    #region Fields

    /// <summary>
    /// Read only for IsLockPrimitive.
    /// </summary>
    private readonly SchPropertiesSharedData propertiesSharedData;

    private readonly VaultHelper vaultHelper;

    /// <summary>
    /// Cached grouped view, built once and never reset, so Update does not rebuild it.
    /// </summary>
    private ICollectionView availableComponent;

    private IComponentSource selectedSource;

    private ICommand exploreLibraryCommand;
    #endregion Fields

    #region Constructor
    public VaultSourceViewModel(IReadOnlyList<IVaultSourceDataObject> dataObjects,
        SchPropertiesSharedData propertiesSharedData, IVaultHelperService vaultHelperService) : base(dataObjects)
    {
        this.propertiesSharedData = propertiesSharedData;
        vaultHelper = new VaultHelper(vaultHelperService);

        // The first available revision may be null, and it is passed on as is.
        SelectedSource = GetReuseBlockSource(ItemRevisions.FirstOrDefault());
    }
    #endregion Constructor

    public override string Name => "Source";

    #region Model Properties

    /// <summary>
    /// Non-null only when the data object also implements IVaultItemRevision.
    /// </summary>
    public string VaultGUID => (DataObject as IVaultItemRevision)?.VaultGUID;

    public string SourceLibraryName => DataObject?.SourceLibraryName;

    public IComponentSource SelectedSource
    {
        get => selectedSource;

        set => SetValue(x=> selectedSource = value, nameof(SelectedSource));
    }
   

    #endregion Model Properties

    #region Public Properties

    public ICollectionView AvailableComponentSources => availableComponent ??= GetAvailableComponentSources();

    private ICollectionView GetAvailableComponentSources()
    {
        var componentSources = new List<IComponentSource>();

        var vaultInfos = vaultHelper.GetInstalledVaults().ToList();

        if (!vaultInfos.Any())
        {
            //Add preference for "Always view as A365 exposed item"
            componentSources.Add(new A365ExposureComponentInfo());
        }
        else
        {
            componentSources.AddRange(vaultInfos);
        }

        var vaultItemRevision = ItemRevisions.FirstOrDefault();
        // An unknown entry named after the source library is appended only when the current source
        // is not already listed and the first revision is not in a vault. Contains depends on how
        // the IComponentSource types define equality, because the source being checked is built
        // fresh.
        if (!componentSources.Contains(GetReuseBlockSource(vaultItemRevision)) &&
            !vaultHelper.IsInVault(vaultItemRevision))
        {
            componentSources.Add(new UnknownInfo(SourceLibraryName));
        }

        var view = CollectionViewSource.GetDefaultView(componentSources);
        // Groups the view's entries by each source's GroupName.
        view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(IComponentSource.GroupName)));
        return view;
    }

    private IComponentSource GetReuseBlockSource(IVaultItemRevision vaultItemRevision)
    {
        // If any checked object is invalid, the whole selection reports an unknown library before
        // any vault lookup.
        if (DataObjectsChecked.Any(x => !x.IsValidObject()))
        {
            return new UnknownInfo("<Unknown Library>");
        }

        IComponentSource source = null;

        // The vault lookup uses every available revision, not only the one passed in, and a null
        // result falls back to an unknown source named after the source library.
        if (vaultHelper.IsInVault(vaultItemRevision) || !string.IsNullOrEmpty(VaultGUID))
        {
            source = vaultHelper.GetVaultInfo(ItemRevisions.ToList());
        }
        
        return source ?? new UnknownInfo(SourceLibraryName);
    }

    /// <summary>
    /// Created once; because IsValidComponentSource returns true, the command can always execute.
    /// </summary>
    public ICommand ExploreLibraryCommand => exploreLibraryCommand ??= new SimpleCommand(ExploreLibrary, IsValidComponentSource);

    private bool IsValidComponentSource()
    {
        return true;
    }
    
    private void ExploreLibrary()
    {
        
    }
    #endregion Public Properties

    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Name;
    }

    public override string PropAutomationId => "VaultSource";

    public bool IsLockPrimitive => propertiesSharedData.IsLockPrimitive;

    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public override void Update()
    {
        // An empty property name tells bindings that every property may have changed.
        OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Read-only when there is no data object.
    /// </summary>
    public bool VaultSourceReadOnly => DataObject?.VaultSourceReadOnly ?? true;

    /// <summary>
    /// Only available objects count, and this feeds both the initial selection and the source list.
    /// </summary>
    public IEnumerable<IVaultItemRevision> ItemRevisions =>
        DataObjectsChecked?.Where(dataObject => dataObject.IsAvailable);

    public void BeginUpdate()
    {
        //Not used
    }

    public void EndUpdate()
    {
        //Not used
    }
}
