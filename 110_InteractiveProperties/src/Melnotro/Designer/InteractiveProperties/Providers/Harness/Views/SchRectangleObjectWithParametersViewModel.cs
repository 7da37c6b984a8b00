/*
 * View model for a harness rectangle object whose data objects are harness bunch objects,
 * combining parameters with a library or vault component source. It owns a parameters collection
 * view model that it suspends, resumes, reloads and disposes together with itself, and an Add menu
 * whose Parameter entry uses that child's add command. AvailableComponentSources lazily builds a
 * grouped list of component sources, and setting SelectedSource moves every selected data object
 * to the chosen library or vault inside a BeginUpdate/EndUpdate pair. The string properties read
 * and write same-named data object properties through the base helpers, each with its own
 * re-entrancy flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.UI.Wrappers.SCH;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.DataObjects;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    [WarmUp]
    public class SchRectangleObjectWithParametersViewModel : SchRectangleViewModel, ISchParametrizedGroupViewModel, IVaultSource, ISchComponentData
    {
        /// <summary>
        /// Created in the constructor before ReloadCommandsTypes, which reads its AddItemCommand;
        /// the null checks elsewhere only matter if the field is read before that.
        /// </summary>
        private readonly SchParametersCollectionViewModel parametersViewModel;
        /// <summary>
        /// One flag per string property; each is true only while that property's setter is writing,
        /// so a nested set of the same property is ignored.
        /// </summary>
        private bool supressSourceLibraryName;
        private bool supressDesignItemId;
        private bool supressVaultGUID;
        private bool supressRevisionGUID;
        private bool supressItemGUID;
        public bool CanShowLessParameters => false;
        public bool CanAddParametersToFavorite => false;
        public bool IsLocketByImportToConstraintManager => false;

        /// <summary>
        /// Explicit interface member that hands out the typed DataObjects sequence.
        /// </summary>
        IEnumerable<ISchParametrizedGroupDataObject> ISchParametrizedGroupViewModel.DataObjects => DataObjects;
        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public LibrarySourceViewModel LibrarySource { get; }
        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }
        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource => VaultSource?.IsInVault ?? false;
        /// <summary>
        /// Built on first read and cached until UpdateComponentSource clears the field.
        /// </summary>
        public ICollectionView AvailableComponentSources => availableComponent ?? (availableComponent = GetAvailableComponentSources());
        /// <summary>
        /// Get assigned wire wrappers from the data object.
        /// </summary>
        public IReadOnlyList<IHarnessBunchObject> AssignedWiresData => (IReadOnlyList<IHarnessBunchObject>) GetDataObjectPropertyValue("AssignedWiresData");
        public HashSet<string> PreferredParameters { get; } = new HashSet<string>();

        public SchRectangleObjectWithParametersViewModel(
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService,
            IColorService colorService,
            IVaultHelperService vaultHelperService)
            : base()
        {
            parametersViewModel = new SchParametersCollectionViewModel(this, navigationSchService, settingsService, analyticsService);
            AddCommands = new ObservableCollection<System.Windows.Controls.MenuItem>();
            LibrarySource = new LibrarySourceViewModel(this);
            // The vault source gets a fixed identifier string together with the color and vault
            // helper services.
            VaultSource = new VaultSourceViewModel(this, "CB3C11C4-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService);
            ReloadCommandsTypes();
        }
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>()
            {
                typeof(HarnessLibraryObjectWithAssignedWiresBehavior)
            };
        }
        [ViewGeneratorIgnore]
        public SchParameterWrapperCollection Parameters => (SchParameterWrapperCollection)GetDataObjectPropertyValue("Parameters");

        [HiddenForMultiselectionDissimilarObjects]
        public SchParametersCollectionViewModel ParametersViewModel => parametersViewModel;
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            // The child is suspended after the base, and in ResumeCommands resumed after the base.
            parametersViewModel?.SuspendCommands();
        }
        public override void ResumeCommands()
        {
            base.ResumeCommands();
            parametersViewModel?.ResumeCommands();
        }
        protected override void OnReload()
        {
            // While the user is editing a parameter the whole reload is skipped, including the
            // base reload, so the edit is not discarded.
            if(parametersViewModel != null && parametersViewModel.IsEditing) return;
            if (parametersViewModel != null && parametersViewModel.IsItems)
            {
                // Selection is saved and items cleared before the base reload, then restored after
                // ReloadParameters rebuilds the items.
                parametersViewModel.SaveSelectedItems();
                parametersViewModel.ClearItems();
            }
            base.OnReload();
            // Assigned to the field rather than through the setter so that reloading never
            // triggers a library change; the flag is then reset in case an earlier update left it
            // set.
            selectedSource = GetComponentSource();
            suppressSelectedSourceChanged = false;
            OnPropertyChanged("SelectedSource");
            if (parametersViewModel != null)
            {
                parametersViewModel.ReloadParameters();
                parametersViewModel.NotifyPropertiesChanged();
                parametersViewModel.RestoreSelectedItems();
            }
            ReloadCommandsTypes();
        }
        public override void ImmediateCleanupWrappers()
        {
            // Parameter items are disposed before the base cleanup runs.
            parametersViewModel?.DisposeItems();
            base.ImmediateCleanupWrappers();
        }
        #region Commands
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Function cannot be property.")]
        public ObservableCollection<MenuItem> AddCommands { get; }
        private void ReloadCommandsTypes()
        {
            var item = AddCommands;
            item.Clear();
            item.Add(new MenuItem { Header = "Parameter", Command = parametersViewModel.AddItemCommand });
        }
        #endregion
        #region ImportData
        /// <summary>
        /// Only data objects whose IsAvailable is true; null when no data objects are set.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjects?.Where(x => x.IsAvailable);
        public void EndUpdate()
        {
            // Calls the base EndUpdate overload with true; SelectedSource relies on this to close
            // its BeginUpdate.
            EndUpdate(true);
        }
        #endregion
        #region IVaultSource
        /// <summary>  Component source.  </summary>
        public ComponentSource Source
        {
            get
            {
                // The nullable field caches the value after the first read; when the data object
                // property is null, the default is returned and nothing is cached, so the next
                // read queries again.
                if (source == null)
                {
                    var propertyValue = GetDataObjectPropertyValue("Source");
                    if (propertyValue == null) return default(ComponentSource);
                    source = (ComponentSource)propertyValue;
                }
                return source.Value;
            }
            set
            {
                // The setter only updates the cache and raises notifications; it does not write
                // back to the data objects.
                if (source != value)
                {
                    source = value;
                    OnPropertyChanged("Source");
                    UpdateDependentProperties("Source");
                }
            }
        }
        public string DatabaseTableName { get; }

        #endregion
        #region ISchComponentData
        /// <summary>
        /// Empty string rather than null when nothing is selected.
        /// </summary>
        public string SelectedSourceName => SelectedSource?.Name ?? string.Empty;
        private ComponentSource? source = null;
        private IComponentSource selectedSource = null;
        /// <summary>
        /// True while a source change or a source rebuild is running, so setter calls arriving then
        /// are ignored.
        /// </summary>
        private bool suppressSelectedSourceChanged = false;
        /// <summary>
        /// Cached unknown-source entry; see GetUnknownSource.
        /// </summary>
        private IComponentSource unknownSource = null;
        public IComponentSource SelectedSource
        {
            get
            {
                return selectedSource;
            }
            set
            {
                // Null and an equal source are both ignored without any notification.
                if (value != null)
                {
                    if (!Equals(selectedSource, value))
                    {
                        // Nothing is changed when there are no data objects, when the placeholder
                        // UnknownInfo entry is picked, or while another change is already running.
                        if (DataObjects == null || !DataObjects.Any() || value.GetType() == typeof(UnknownInfo) || suppressSelectedSourceChanged)
                        {
                            return;
                        }
                        suppressSelectedSourceChanged = true;
                        BeginUpdate();
                        bool result;
                        try
                        {
                            // True only when all selected objects share one DesignItemId: ids "A"
                            // and "A" give 1 distinct value and true, "A" and "B" give 2 and
                            // false.
                            bool allowSelect = DataObjects.Select(x => x.DesignItemId).Distinct().Count() == 1;
                            // Vault sources go to the vault path; any other source type is treated
                            // as a library and cast to LibraryInfo.
                            result = value.SourceType == ComponentSource.Vault ? ChangeComponentsLibToVault(value, allowSelect) : ChangeComponentsLibToLibrary(value, allowSelect);
                            if (result) Source = value.SourceType;
                        }
                        finally
                        {
                            // EndUpdate and the flag reset run even when the change throws.
                            EndUpdate();
                            suppressSelectedSourceChanged = false;
                        }
                        // On failure selectedSource keeps its old value, but the notification is
                        // still raised so a bound selector re-reads and reverts.
                        if (result) selectedSource = value;
                        OnPropertyChanged("SelectedSource");
                        OnPropertyChanged("IsVisibleVaultSource");
                    }
                }
            }
        }
        private bool ChangeComponentsLibToLibrary(IComponentSource value, bool allowSelect)
        {
            var libraryInfo = (LibraryInfo)value;
            // Only the first data object performs the change, receiving the whole set; the result
            // is false when there are no data objects.
            return DataObjects.FirstOrDefault()?.ChangeComponentLibraryToLibrary(DataObjects, libraryInfo.LibraryName, libraryInfo.TableName, allowSelect) ?? false;
        }
        private bool ChangeComponentsLibToVault(IComponentSource value, bool allowSelect)
        {
            var vaultInfo = (VaultInfo)value;
            return DataObjects.FirstOrDefault()?.ChangeComponentLibraryToVault(DataObjects, vaultInfo.Guid, allowSelect) ?? false;
        }
        private ICollectionView GetAvailableComponentSources()
        {
            var itemsList = new List<IComponentSource>();
            // Installed vaults are listed; when there are none, a single A365ExposureComponentInfo
            // entry is added instead.
            List<VaultInfo> vaults = VaultSource.GetInstalledVaults().ToList();
            if (vaults.Any())
            {
                itemsList.AddRange(vaults);
            }
            else
            {
                itemsList.Add(new A365ExposureComponentInfo());
            }
            // Contains uses the sources' Equals, so the unknown entry is added only when the
            // current source is not already listed and the object is not in a vault, letting the
            // selector show the current value.
            if (!itemsList.Contains(GetComponentSource()) && !VaultSource.IsInVault)
            {
                itemsList.Add(GetUnknownSource());
            }
            // The default view for the new list, grouped by each source's GroupName property.
            var cView = CollectionViewSource.GetDefaultView(itemsList);
            cView.GroupDescriptions.Add(new PropertyGroupDescription("GroupName"));
            return cView;
        }
        private ICollectionView availableComponent = null;
        private IComponentSource GetComponentSource()
        {
            if (DataObjects != null)
            {
                // A single invalid object makes the whole selection report a new, uncached
                // "<Unknown Library>" entry.
                if (DataObjects.Any(x => !x.IsValidObject()))
                {
                    return new UnknownInfo("<Unknown Library>");
                }
            }
            // The library branch is taken only when the object is not in a vault and VaultGUID is
            // null or empty; either branch falls back to the cached unknown source when its info
            // is null.
            return !VaultSource.IsInVault && string.IsNullOrEmpty(VaultGUID) ? (IComponentSource)LibrarySource.GetLibraryInfo() ?? GetUnknownSource() : (IComponentSource)VaultSource.GetVaultInfo() ?? GetUnknownSource();
        }
        /// <summary>
        /// Created once, using SourceLibraryName at the time of the first call; later name changes
        /// do not update it.
        /// </summary>
        private IComponentSource GetUnknownSource() => unknownSource ?? (unknownSource = new UnknownInfo(SourceLibraryName));
        #endregion
        #region Updates
        /// <summary>
        /// Rebuilds the available component sources and the selected source
        /// </summary>
        protected void UpdateComponentSource()
        {
            // The flag blocks setter calls made while the list and selection are rebuilt; the
            // cache is cleared before its notification so bindings re-read a fresh list.
            suppressSelectedSourceChanged = true;
            availableComponent = null;
            OnPropertyChanged("AvailableComponentSources");
            selectedSource = null;
            // The field is set directly, so this recomputation never starts a library change.
            selectedSource = GetComponentSource();
            suppressSelectedSourceChanged = false;
            OnPropertyChanged("SelectedSource");
        }
        /// <summary>
        /// Resets the cached component source
        /// </summary>
        protected void UpdateSource()
        {
            // Clearing the cache makes the next Source read query the data objects again.
            source = null;
            OnPropertyChanged("Source");
            UpdateDependentProperties("Source");
        }
        #endregion

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Function cannot be property.")]
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessBunchDataObject);
        [ViewGeneratorIgnore]
        public new IEnumerable<SchHarnessBunchDataObject> DataObjects
        {
            // Lazy cast, as in the wiring diagram view model: null with no objects,
            // InvalidCastException on enumeration for a foreign item.
            get => DataObjectsInternal?.Cast<SchHarnessBunchDataObject>();
            set
            {
                // Reference comparison: assigning the same sequence instance again raises no
                // notification.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged("DataObjects");
            }
        }
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => Resources.CableText;
        public string LibraryIdentifier => GetLibraryIdentifier();
        public string LibraryPath => GetLibraryPath();
        [DisplayName("Library Name")]
        public string SourceLibraryName
        {
            get => GetSourceLibraryName();
            set
            {
                // The finally block clears the flag even when the write throws, so later sets are
                // not blocked; the same pattern repeats for the setters below.
                if (!supressSourceLibraryName)
                {
                    try
                    {
                        supressSourceLibraryName = true;
                        SetSourceLibraryName(value);
                    }
                    finally
                    {
                        supressSourceLibraryName = false;
                    }
                }
            }
        }
        [DisplayName("Design Item ID")]
        public string DesignItemId
        {
            get => GetDesignItemId();
            set
            {
                if (!supressDesignItemId)
                {
                    try
                    {
                        supressDesignItemId = true;
                        SetDesignItemId(value);
                    }
                    finally
                    {
                        supressDesignItemId = false;
                    }
                }
            }
        }
        public string VaultGUID
        {
            get => GetVaultGUID();
            set
            {
                if (!supressVaultGUID)
                {
                    try
                    {
                        supressVaultGUID = true;
                        SetVaultGUID(value);
                    }
                    finally
                    {
                        supressVaultGUID = false;
                    }
                }
            }
        }
        public string RevisionGUID
        {
            get => GetRevisionGUID();
            set
            {
                if (!supressRevisionGUID)
                {
                    try
                    {
                        supressRevisionGUID = true;
                        SetRevisionGUID(value);
                    }
                    finally
                    {
                        supressRevisionGUID = false;
                    }
                }
            }
        }
        public string ItemGUID
        {
            get => GetItemGUID();
            set
            {
                if (!supressItemGUID)
                {
                    try
                    {
                        supressItemGUID = true;
                        SetItemGUID(value);
                    }
                    finally
                    {
                        supressItemGUID = false;
                    }
                }
            }
        }
        private string GetLibraryIdentifier()
        {
            // The getters return null when no data objects are set, without calling the base
            // helper.
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("LibraryIdentifier");
        }
        private string GetLibraryPath()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("LibraryPath");
        }
        private string GetSourceLibraryName()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("SourceLibraryName");
        }
        private void SetSourceLibraryName(string newValue)
        {
            // Each setter writes to the data objects before notifying, so listeners re-reading the
            // property see the new value.
            SetDataObjectPropertyValue("SourceLibraryName", newValue);
            OnPropertyChanged("SourceLibraryName");
        }
        private string GetDesignItemId()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("DesignItemId");
        }
        private void SetDesignItemId(string newValue)
        {
            SetDataObjectPropertyValue("DesignItemId", newValue);
            OnPropertyChanged("DesignItemId");
        }
        private string GetVaultGUID()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("VaultGUID");
        }
        private void SetVaultGUID(string newValue)
        {
            SetDataObjectPropertyValue("VaultGUID", newValue);
            OnPropertyChanged("VaultGUID");
        }
        private string GetRevisionGUID()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("RevisionGUID");
        }
        private void SetRevisionGUID(string newValue)
        {
            SetDataObjectPropertyValue("RevisionGUID", newValue);
            OnPropertyChanged("RevisionGUID");
        }
        private string GetItemGUID()
        {
            if (DataObjectsInternal == null) return default(string);
            return (string)GetDataObjectPropertyValue("ItemGUID");
        }
        private void SetItemGUID(string newValue)
        {
            SetDataObjectPropertyValue("ItemGUID", newValue);
            OnPropertyChanged("ItemGUID");
        }
    }
}
