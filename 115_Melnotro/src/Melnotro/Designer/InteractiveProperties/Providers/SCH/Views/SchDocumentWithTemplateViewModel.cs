namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Data;
    using System.Windows.Input;
    using Melnotro.Controls.Wpf;
    using Melnotro.Designer.InteractiveProperties.Common;
    using Melnotro.Designer.InteractiveProperties.Common.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts;
    using Melnotro.Designer.InteractiveProperties.Contracts.Common;
    using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
    using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
    using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
    using Melnotro.Designer.InteractiveProperties.Views;
    using global::InteractiveProperties.Providers.SCH.Views.ViewModels;
    using global::SCH;
    using DXP = global::DXP;
    using RT_ClientServerInterface;
    using Rt_EDMS;
    using Edp.Interfaces.DataHelpers;

    /// <summary>
    /// The base view model class for sheet like documents with templates.
    /// </summary>
    [WarmUp]
    public abstract class SchDocumentWithTemplateViewModel
        : SchBaseDocumentViewModel,
            ISchDocumentEditable, IVaultSource
    {
        /// <summary>
        /// An internal variable that stores the color service used for vault source status icons.
        /// </summary>
        private readonly IColorService colorService;

        /// <summary>
        /// An internal variable that stores the vault helper service.
        /// </summary>
        private readonly IVaultHelperService vaultHelperService;

        /// <summary>
        /// An internal variable that stores the vault source linked to the template for the schematic sheet.
        /// </summary>
        private VaultSourceViewModel templateVaultSource;

        /// <summary>
        /// An internal variable that stores the command to refresh the templates list.
        /// </summary>
        /// <remarks>
        /// This command is not a part of <see cref="SimpleCommand" /> because a listener for its readonly behavior
        /// is not able to invoke a method <see cref="SimpleCommand.Invoke" />.
        /// </remarks>
        private ICommand refreshTemplatesCommand;

        /// <summary>
        /// An internal variable that stores the command to update the current template.
        /// </summary>
        private SimpleCommand updateCurrentTemplateCommand;

        /// <summary>
        /// An internal variable that stores the vault GUID.
        /// </summary>
        private string vaultGuid;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="Template" />.
        /// </summary>
        private bool supressTemplate;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="PageOptionsType" />.
        /// </summary>
        private bool supressPageOptionsType;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="SheetWidth" />.
        /// </summary>
        private bool supressSheetWidth;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="SheetHeight" />.
        /// </summary>
        private bool supressSheetHeight;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="SheetZonesHorizontalCount" />.
        /// </summary>
        private bool supressSheetZonesHorizontalCount;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="SheetZonesVerticalCount" />.
        /// </summary>
        private bool supressSheetZonesVerticalCount;

        /// <summary>
        /// An internal variable to lock a value of the property <see cref="SheetMarginWidth" />.
        /// </summary>
        private bool supressSheetMarginWidth;

        /// <summary>
        /// Gets a value that indicates if the schematic document can navigate to selected object(s).
        /// </summary>
        [SuppressMessage("Microsoft.Style", "SAASMEN002:SplAnalyzerDoNotTurnIntoAutoproperty", Justification = "Unclear convention")]
        public bool CanNavigateToObject => false;

        /// <inheritdoc />
        public override bool IsEditable => true;

        /// <summary>
        /// Gets a value indicating if the document is editable on schematic editor.
        /// </summary>
        /// <remarks>
        /// This member is used by schematic documents provider to determine whether the properties in provider should be synchronized with schematic editor if required.
        /// </remarks>
        public bool IsDocumentEditable => base.IsEditable;

        /// <summary>
        /// A dictionary for keeping track of Vault GUIDs and HRIDs (Human Readable IDs).
        /// </summary>
        /// <value>
        /// A dictionary that associates Vault GUIDs with corresponding HRIDs.
        /// </value>
        private readonly Dictionary<string, string> vaultGuidHridCache = new Dictionary<string, string>();

        private readonly DXP.NotificationHandlers handlers = new DXP.NotificationHandlers(GlobalVars.GetSchServerModule());
        private bool disposed;

        /// <summary>
        /// A cancellation token source that can be used to cancel long-running methods.
        /// </summary>
        private CancellationTokenSource cancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Gets association with behavior classes.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(SchSchematicBehavior)
            };
        }

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="colorService">Color Service, which is used for setting a proper color status icon for vault sources.</param>
        /// <param name="vaultHelperService">Vault helper service which allows to get the required objects.</param>
        /// <param name="navigationSchService">The navigation service.</param>
        /// <param name="settingsService">The settings service.</param>
        /// <param name="analyticsService">
        /// The service provides capability to gather information about usage of plug-ins to improve user experience.
        /// </param>
        protected SchDocumentWithTemplateViewModel(IColorService colorService,
            IVaultHelperService vaultHelperService,
            INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(true, true, navigationSchService, settingsService, analyticsService)
        {
            this.colorService = colorService;
            this.vaultHelperService = vaultHelperService;
            // Server connection notifications rebuild the template list. The registration is
            // released in Dispose.
            this.handlers.RegisterHandler(this.HandleDxpServerConnectedChanged, 24, 25);

            // This source describes the document itself. Choose, update and explorer actions are
            // hidden because they are not offered for the document here.
            this.VaultSource = new VaultSourceViewModel(
                this,
                "CB55DA5A-E317-11DF-B822-12313F0024A2",
                colorService, vaultHelperService) 
                { ShowChoose = false, ShowUpdate = false, ShowInVaultExplorer = false };
        }

        /// <summary>
        /// Gets the vault source linked to the template for the schematic sheet.
        /// </summary>
        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }

        /// <summary>
        /// Gets or sets the vault source linked to the template for the schematic sheet.
        /// </summary>
        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel TemplateVaultSource
        {
            get => templateVaultSource;
            private set
            {
                if (templateVaultSource != value)
                {
                    templateVaultSource = value;
                    OnPropertyChanged(nameof(TemplateVaultSource));
                }
            }
        }
        
        /// <summary>
        /// Determines whether the two specified vault sources are different.
        /// </summary>
        /// <param name="vaultSource1">The first vault source.</param>
        /// <param name="vaultSource2">The second vault source.</param>
        /// <returns>True if the vault sources are different; otherwise, false.</returns>
        private static bool IsVaultSourceDifferent(VaultSourceViewModel vaultSource1, VaultSourceViewModel vaultSource2)
        {
            // A missing view model on either side counts as different, so the first load always
            // assigns one.
            if (vaultSource1 == null || vaultSource2 == null)
            {
                return true;
            }
            
            // These are the fields that make up the shown vault status. Two sources that match on
            // all of them are treated as interchangeable.
            return !(
                string.Equals(vaultSource1.VaultHrid, vaultSource2.VaultHrid)
                && string.Equals(vaultSource1.RevisionState, vaultSource2.RevisionState)
                && string.Equals(vaultSource1.RevisionDetails, vaultSource2.RevisionDetails)
                && string.Equals(vaultSource1.RevisionHrid, vaultSource2.RevisionHrid)
                && string.Equals(vaultSource1.RevisionStatus, vaultSource2.RevisionStatus)
                && vaultSource1.IsError.Equals(vaultSource2.IsError)
                && vaultSource1.IsDeleted.Equals(vaultSource2.IsDeleted)
                && vaultSource1.IsUnavailable.Equals(vaultSource2.IsUnavailable)
                && vaultSource1.DefinedRevision.Equals(vaultSource2.DefinedRevision)
                && vaultSource1.IsInVault.Equals(vaultSource2.IsInVault));
        }

        /// <inheritdoc />
        public IEnumerable<IVaultItemRevision> ItemRevisions
        {
            get
            {
                var dataObjectsAll = this.DataObjects;
                // Only available data objects are exposed as vault item revisions. The result is
                // null when there are no data objects.
                return dataObjectsAll?.Where(x => x.IsAvailable);
            }
        }

        /// <summary>
        /// Performs a final cleanup of the bound data object.
        /// </summary>
        public void EndUpdate()
        {
            // This overload always passes true to EndUpdate.
            this.EndUpdate(true);
        }

        /// <summary>
        /// Gets a value that is true if managed template is used.
        /// </summary>
        public bool IsManagedTemplate
        {
            get
            {
                var template = this.Template;
                return template != null && template.SourceType == SchDocumentPageTemplateSourceType.Vault;
            }
        }

        /// <summary>
        /// Gets a value that is true if template options is used.
        /// </summary>
        public bool IsTemplateOptionsType
        {
            get
            {
                // The options-type flags read only the first data object, so a mixed selection
                // reports the first object's type. Empty or missing data objects give false.
                var dataObjectsAll = this.DataObjects;
                if (dataObjectsAll == null)
                {
                    return false;
                }

                var value =
                    dataObjectsAll.FirstOrDefault()?.PageOptionsType;
                return value == SchDocumentPageOptionsType.Template;
            }
        }

        /// <summary>
        /// Gets a value that is true if custom options is used.
        /// </summary>
        public bool IsCustomOptionsType
        {
            get
            {
                var dataObjectsAll = this.DataObjects;
                if (dataObjectsAll == null)
                {
                    return false;
                }

                var value =
                    dataObjectsAll.FirstOrDefault()?.PageOptionsType;
                return value == SchDocumentPageOptionsType.Custom;
            }
        }

        /// <summary>
        /// Gets a value that is true if standard options is used.
        /// </summary>
        public bool IsStandardOptionsType
        {
            get
            {
                var dataObjectsAll = this.DataObjects;
                if (dataObjectsAll == null)
                {
                    return false;
                }

                var value =
                    dataObjectsAll.FirstOrDefault()?.PageOptionsType;
                return value == SchDocumentPageOptionsType.Standard;
            }
        }

        /// <summary>
        /// Reloads the available templates.
        /// </summary>
        private void ReloadAvailableTemplates()
        {
            // The guard stops the Template setter from writing back into the data objects while
            // the templates list rebinds and the selected item is pushed again.
            try
            {
                this.supressTemplate = true;
                // Dropping the cached view forces AvailableTemplates to rebuild on its next read.
                this.availableTemplates = null;
                this.OnPropertyChanged(nameof(this.AvailableTemplates));
            }
            finally
            {
                // Released in finally so that a failing handler never leaves Template locked.
                this.supressTemplate = false;
            }
        }

        /// <inheritdoc />
        protected override void OnReset()
        {
            base.OnReset();
            // Cached values on the data objects are cleared together with the base reset, so the
            // next reads fetch fresh values.
            this.ResetCache();
        }

        /// <inheritdoc />
        protected override async void OnReload()
        {
            base.OnReload();
            // The can-execute state and the parameters view depend on reloaded data and are
            // re-announced first.
            this.UpdateCurrentTemplateCommand.RaiseCanExecuteChanged();
            this.OnPropertyChanged(nameof(ParametersViewModel));
            this.ReloadAvailableTemplates();
            
            // A load still running for the previous template is cancelled, and a fresh source is
            // created so that the load started below is not cancelled along with it.
            if (this.TemplateVaultSource != null && this.TemplateVaultSource.IsLoading)
            {
                this.cancelTokenSource.Cancel();
                this.cancelTokenSource = new CancellationTokenSource();
            }

            // Only vault templates get a template vault source. Any other template, or none at
            // all, clears it.
            if (this.Template is SchDocumentPageVaultTemplate template)
            {
                // This await resumes after other reloads may have run. The result is assigned only
                // when it differs, to avoid raising change notifications for an identical status.
                var newVaultSourceViewModel = await this.GetNewVaultSourceViewModel(template, this.cancelTokenSource.Token);
                // The new view model is compared field by field with the current one rather than
                // by reference, because a fresh instance is created on every reload.
                if (IsVaultSourceDifferent(newVaultSourceViewModel, this.TemplateVaultSource))
                {
                    this.TemplateVaultSource = newVaultSourceViewModel;
                }
            }
            else
            {
                this.TemplateVaultSource = null;
            }
        }
        
        private async Task<VaultSourceViewModel> GetNewVaultSourceViewModel(IVaultSource vaultSource, CancellationToken cancellationToken)
        {
            // A new view model is built for every request and is fully loaded before it is
            // returned. Cancelling the token ends the load early.
            VaultSourceViewModel newVaultSourceViewModel = new VaultSourceViewModel(
                vaultSource, 
                "864DA83E-1A67-4025-B131-2693EB12AAC6",
                colorService, vaultHelperService);
            await newVaultSourceViewModel.LoadDataAsync(cancellationToken);
            return newVaultSourceViewModel;
        }

        /// <summary>
        /// Resets the cached property values.
        /// </summary>
        private void ResetCache()
        {
            if (this.DataObjects == null)
            {
                return;
            }

            foreach (var dataObject in this.DataObjects)
            {
                dataObject.ResetCache();
            }
        }

        /// <summary>
        /// Gets the command to refresh the templates list.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "SAASMNT004:PublicMethodsFileRule", Justification = "InputValueCommandConverter requires a specific type, namely ICommand; hence it is required to explicitly obtain an interface.")]
        public ICommand RefreshTemplatesCommand =>
            this.refreshTemplatesCommand ?? (this.refreshTemplatesCommand = new SimpleCommand(this.RefreshTemplates));

        /// <summary>
        /// Refreshes templates list.
        /// </summary>
        private void RefreshTemplates()
        {
            // Timing is stopped in finally so that the time is recorded even when updating fails.
            var perfData = this.StartRecordTime();

            try
            {
                var property = this.GetPropertyByName(nameof(this.Template));
                // Without a Template property there is nothing to refresh.
                if (property != null)
                {
                    this.UpdatePossibleValues(property);
                }
            }
            finally
            {
                this.StopRecordTime(perfData, $"{nameof(this.RefreshTemplatesCommand)}");
            }
        }

        /// <summary>
        /// Gets the command to update the curren template.
        /// </summary>
        public SimpleCommand UpdateCurrentTemplateCommand => this.updateCurrentTemplateCommand ?? (this.updateCurrentTemplateCommand = new SimpleCommand(this.UpdateCurrentTemplate, this.CanUpdateCurrentTemplate, false));

        /// <summary>
        /// Checks if the command is enabled.
        /// </summary>
        /// <returns>True if the command is enabled.</returns>
        private bool CanUpdateCurrentTemplate()
        {
            // The command follows the first data object only. With no data objects it stays
            // disabled.
            return this.DataObjects?.FirstOrDefault()?.CanUpdateCurrentTemplate() ?? false;
        }

        /// <summary>
        /// Updates the current template.
        /// </summary>
        private void UpdateCurrentTemplate()
        {
            var perfData = this.StartRecordTime();

            try
            {
                var dataObject = this.DataObjects?.FirstOrDefault();
                // The can-execute state is checked again here because it may be stale when the
                // command is invoked.
                if ((dataObject != null) && dataObject.CanUpdateCurrentTemplate())
                {
                    dataObject.UpdateCurrentTemplate();
                }
            }
            finally
            {
                this.StopRecordTime(perfData, $"{nameof(this.UpdateCurrentTemplateCommand)}");
            }
        }

        /// <summary>
        /// Gets a boolean value indicating if the document contains a template loaded from local file.
        /// </summary>
        public bool IsTemplateFromFile
        {
            get
            {
                return this.Template is SchDocumentPageFileTemplate;
            }
        }

        /// <summary>
        /// An internal variable for storing the templates collection view.
        /// </summary>
        private ICollectionView availableTemplates;

        /// <summary>
        /// Gets an object that collects all of the available templates.
        /// This method reorder the templates by location and filters the templates based
        /// on restriction if required in some cases.
        /// </summary>
        public ICollectionView AvailableTemplates => this.availableTemplates ?? (this.availableTemplates = this.GetAvailableTemplates());

        /// <summary>
        /// Gets an object that collects all of the available templates.
        /// This method reorder the templates by location and filters the templates based
        /// on restriction if required in some cases.
        /// </summary>
        private ICollectionView GetAvailableTemplates()
        {
            var tempCollection = new List<SchDocumentPageTemplate>();
            // The connected vault GUID is read on every rebuild, so the IsVaultConnected flags
            // reflect the current connection. It is null when no enterprise vault is available.
            this.vaultGuid = EDP.Utils.GetDXPServerManager().GetEnterpriseVault()?.GetVaultGUID();

            foreach (var template in this.Templates ?? Enumerable.Empty<SchDocumentPageTemplate>())
            {
                if (template is SchDocumentPageVaultTemplate vaultTemplate)
                {
                    // Vault templates get their location name from the vault HRID, which is the
                    // value used for grouping below.
                    vaultTemplate.LocationName = this.GetVaultHRIDByGUID(vaultTemplate.VaultGUID);
                    // GUIDs are compared case-insensitively, so the same GUID written in different
                    // case still counts as connected.
                    vaultTemplate.IsVaultConnected 
                        = string.Equals(vaultTemplate.VaultGUID, this.vaultGuid, StringComparison.OrdinalIgnoreCase);
                }
                    
                // Only file and vault templates are offered. Other template kinds in Templates are
                // left out of the list.
                if (template is SchDocumentPageFileTemplate or SchDocumentPageVaultTemplate)
                {
                    tempCollection.Add(template);
                }
            }

            var collectionView = CollectionViewSource.GetDefaultView(tempCollection);

            // Sorting and grouping by location apply only when both User and Machine templates are
            // present. For example, a list with only User templates is sorted by OrderFiled alone.
            if (tempCollection.Any(
                    t => (t.Location == TemplateLocation.User)))
            {
                if (tempCollection.Any(
                        t => (t.Location == TemplateLocation.Machine)))
                {
                    collectionView.SortDescriptions.Add(
                        new SortDescription(nameof(SchDocumentPageTemplate.Location), ListSortDirection.Ascending));
                    collectionView.GroupDescriptions.Add(
                        new PropertyGroupDescription(nameof(SchDocumentPageVaultTemplate.LocationName)));
                }
            }

            // Added after the optional Location sort, so OrderFiled only orders templates within
            // the same location.
            collectionView.SortDescriptions.Add(
                new SortDescription(nameof(SchDocumentPageTemplate.OrderFiled), ListSortDirection.Ascending));

            return collectionView;
        }

        /// <summary>
        /// Gets the vault HRID (Human Readable ID)  corresponding to the given vault GUID.
        /// </summary>
        /// <param name="vaultGUID">The vault GUID for which the HRID is required.</param>
        /// <returns>
        /// The corresponding HRID for the provided vault GUID. Returns null if no HRID is found.
        /// </returns>
        private string GetVaultHRIDByGUID(string vaultGUID)
        {
            // An empty GUID maps to an empty location name without querying the vault manager.
            if (string.IsNullOrEmpty(vaultGUID))
            {
                return string.Empty;
            }

            // Only successful lookups are cached. A GUID whose vault is not installed is looked up
            // again on the next rebuild and yields null.
            if (!this.vaultGuidHridCache.TryGetValue(vaultGUID, out var vaultHrid))
            {
                var vault = EDP.Utils.GetVaultManager()?.GetInstalledVaultByGUID(vaultGUID);
                if (vault != null)
                {
                    vaultHrid = vault.GetHRID();
                    this.vaultGuidHridCache.Add(vaultGUID, vaultHrid);
                }
            }

            return vaultHrid;
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(string propertyName)
        {
            // Snapshot the Checked state of every selection filter item before the base class
            // raises the SelectionFilter notification, so that states reset while handling it can
            // be put back afterwards.
            Dictionary<ISelectionFilterItem, bool> filtersSelectedState = null;
            
            if (propertyName == nameof(SelectionFilter))
            {
                filtersSelectedState = new Dictionary<ISelectionFilterItem, bool>();
                StoreSelectionFilterState(filtersSelectedState);
            }

            // The snapshot must be taken before this call and restored after it. Moving either
            // step to the other side of the call loses the user's filter choices.
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(PageOptionsType))
            {
                // Whether the current template can be updated depends on the page options type, so
                // the command is re-queried whenever that type changes.
                UpdateCurrentTemplateCommand.RaiseCanExecuteChanged();
            }

            // Restore only when a snapshot was taken and it holds at least one item. An empty
            // filter list or any other property name skips the restore.
            if (filtersSelectedState?.Count > 0)
            {
                RestoreSelectionFilterState(filtersSelectedState);
            }
        }
        
        private void RestoreSelectionFilterState(Dictionary<ISelectionFilterItem, bool> selectionFiltersStates)
        {
            if (selectionFiltersStates == null)
            {
                return;
            }

            // Items are matched to the snapshot by dictionary key equality. Items that were not in
            // the snapshot keep whatever state they have now.
            foreach (var selectionFilter in SelectionFilter?.SelectionObjects ?? Enumerable.Empty<ISelectionFilterItem>())
            {
                if (selectionFiltersStates.ContainsKey(selectionFilter))
                {
                    selectionFilter.Checked = selectionFiltersStates[selectionFilter];
                }
            }
        }
        
        private void StoreSelectionFilterState(Dictionary<ISelectionFilterItem, bool> selectionFiltersStates)
        {
            if (selectionFiltersStates == null)
            {
                return;
            }
            
            // Clearing first keeps the snapshot limited to the current filter items. Duplicate
            // items in SelectionObjects would make Add throw.
            selectionFiltersStates.Clear();
            foreach (var selectionFilter in SelectionFilter?.SelectionObjects ?? Enumerable.Empty<ISelectionFilterItem>())
            {
                selectionFiltersStates.Add(selectionFilter, selectionFilter.Checked);
            }
        }

        private void HandleDxpServerConnectedChanged(INotification notification)
        {
            var dataObject = this.DataObjects?.FirstOrDefault();
            if (dataObject != null)
            {
                // Visibility of the properties panel in the current form decides whether the
                // refresh is treated as applying to the active document.
                var isActiveDocument = !DXP.GlobalVars.GUIManager.IsPanelVisibleInCurrentForm("SCHInteractivePropertiesPanelView");
                var isTemplateOptionsType = this.IsTemplateOptionsType;
                // The first data object's refresh also updates the shared template list for the
                // selection.
                dataObject.RefreshTemplatesList(true, isActiveDocument || !isTemplateOptionsType);
                // Template's possible values and the whole view are refreshed after the list, so
                // that the new entries are shown.
                this.UpdatePossibleValues(this.GetPropertyByName(nameof(Template)));
                this.Reload();
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">
        /// True if it is a managed call; false if it is an arbitrary point of GC call.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls return early, so the handlers are released only once.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // free managed resources
                this.handlers.Dispose();
            }

            base.Dispose(disposing);
            this.disposed = true;
        }

        /// <summary>
        /// Gets or sets data objects.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchDocumentWithTemplateDataObject> DataObjects
        {
            // Every element must be a SchDocumentWithTemplateDataObject. Cast fails lazily on
            // enumeration otherwise.
            get => this.DataObjectsInternal?.Cast<SchDocumentWithTemplateDataObject>();

            set
            {
                // Assigning the same collection instance raises no notification.
                if (ReferenceEquals(this.DataObjectsInternal, value))
                {
                    return;
                }

                this.DataObjectsInternal = value;
                this.OnPropertyChanged(nameof(this.DataObjects));
            }
        }

        /// <summary>
        /// Gets object type full name or display name.
        /// </summary>
        [ViewGeneratorIgnore]
        [SuppressMessage("Microsoft.Style", "SAASSTL001:LooksLikeAutoproperty", Justification = "Returns a constant. We do not need a field.")]
        public override string DataObjectTypeDisplayName => string.Empty;

        /// <summary>
        /// Gets a value that is true if the document has a template.
        /// </summary>
        public bool HasTemplate => this.GetHasTemplate();

        /// <summary>
        /// Gets or sets the *actual* template the designer currently uses.
        /// </summary>
        public SchDocumentPageTemplate Template
        {
            get => this.GetTemplate();
            set
            {
                // This is a re-entrancy guard. SetTemplate raises a change notification, and a
                // binding reacting to it may set Template again. The nested set is ignored instead
                // of recursing.
                if (!this.supressTemplate)
                {
                    try
                    {
                        this.supressTemplate = true;
                        this.SetTemplate(value);
                    }
                    finally
                    {
                        this.supressTemplate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the available templates template for the page.
        /// </summary>
        public IEnumerable<SchDocumentPageTemplate> Templates => this.GetTemplates();

        /// <summary>
        /// Is called when the page options type changes.
        /// </summary>
        private void OnPageOptionsTypeChanged()
        {
            this.OnPropertyChanged(nameof(IsTemplateOptionsType));
            this.OnPropertyChanged(nameof(IsCustomOptionsType));
            this.OnPropertyChanged(nameof(IsStandardOptionsType));
            this.OnPropertyChanged(nameof(IsTemplateFromFile));

            // With template options the templates list is re-announced. For any other type, the
            // possible values of Template are recomputed instead.
            if (this.PageOptionsType == SchDocumentPageOptionsType.Template)
            {
                this.OnPropertyChanged(nameof(Templates));
            }
            else
            {
                this.RefreshTemplates();
            }

            // Always runs last, so the cached collection view is rebuilt from the updated
            // templates.
            this.ReloadAvailableTemplates();
        }

        /// <summary>
        /// Gets or sets the template page options type. Specifies the way
        /// the designer should determine which sheet to use.
        /// </summary>
        public SchDocumentPageOptionsType PageOptionsType
        {
            get => this.GetPageOptionsType();
            set
            {
                if (!this.supressPageOptionsType)
                {
                    try
                    {
                        // The guard covers only the write. OnPageOptionsTypeChanged runs after it
                        // is released, and only for the outermost set.
                        this.supressPageOptionsType = true;
                        this.SetPageOptionsType(value);
                    }
                    finally
                    {
                        this.supressPageOptionsType = false;
                    }

                    // Dependent flags and template lists are refreshed only after the new type is
                    // stored, because they read it back from the data objects.
                    this.OnPageOptionsTypeChanged();
                }
            }
        }

        /// <summary>
        /// Gets the sheet width of the document.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> SheetWidth
        {
            get => this.GetSheetWidth();
            set
            {
                if (!this.supressSheetWidth)
                {
                    try
                    {
                        this.supressSheetWidth = true;
                        this.SetSheetWidth(value);
                    }
                    finally
                    {
                        this.supressSheetWidth = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the sheet height of the document.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> SheetHeight
        {
            get => this.GetSheetHeight();
            set
            {
                if (!this.supressSheetHeight)
                {
                    try
                    {
                        this.supressSheetHeight = true;
                        this.SetSheetHeight(value);
                    }
                    finally
                    {
                        this.supressSheetHeight = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the sheet zone divisions by horizontal axis.
        /// </summary>
        public int SheetZonesHorizontalCount
        {
            get => this.GetSheetZonesHorizontalCount();
            set
            {
                if (!this.supressSheetZonesHorizontalCount)
                {
                    try
                    {
                        this.supressSheetZonesHorizontalCount = true;
                        this.SetSheetZonesHorizontalCount(value);
                    }
                    finally
                    {
                        this.supressSheetZonesHorizontalCount = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the sheet zone divisions by vertical axis.
        /// </summary>
        public int SheetZonesVerticalCount
        {
            get => this.GetSheetZonesVerticalCount();
            set
            {
                if (!this.supressSheetZonesVerticalCount)
                {
                    try
                    {
                        this.supressSheetZonesVerticalCount = true;
                        this.SetSheetZonesVerticalCount(value);
                    }
                    finally
                    {
                        this.supressSheetZonesVerticalCount = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the sheet borders margin width of the document.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> SheetMarginWidth
        {
            get => this.GetSheetMarginWidth();
            set
            {
                if (!this.supressSheetMarginWidth)
                {
                    try
                    {
                        this.supressSheetMarginWidth = true;
                        this.SetSheetMarginWidth(value);
                    }
                    finally
                    {
                        this.supressSheetMarginWidth = false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the value of the 'HasTemplate' property from the data objects.
        /// </summary>
        /// <returns>A boolean value indicating if the document has a template.</returns>
        private bool GetHasTemplate() => this.DataObjectsInternal != null ? (bool)this.GetDataObjectPropertyValue("HasTemplate") : false;

        /// <summary>
        /// Gets the *actual* template the designer currently uses.
        /// </summary>
        private SchDocumentPageTemplate GetTemplate() => this.DataObjectsInternal != null ? (SchDocumentPageTemplate)this.GetDataObjectPropertyValue("Template") : null;

        /// <summary>
        /// Sets the *actual* template the designer currently uses.
        /// </summary>
        /// <param name="newValue">The new template value.</param>
        private void SetTemplate(SchDocumentPageTemplate newValue)
        {
            this.SetDataObjectPropertyValue("Template", newValue);
            this.OnPropertyChanged("Template");
        }

        /// <summary>
        /// Gets the available templates for the page.
        /// </summary>
        /// <returns>A collection of available SchDocumentPageTemplate objects.</returns>
        private IEnumerable<SchDocumentPageTemplate> GetTemplates() => this.DataObjectsInternal != null ? (IEnumerable<SchDocumentPageTemplate>)this.GetDataObjectPropertyValue("Templates") : null;

        /// <summary>
        /// Gets the template page options type.
        /// </summary>
        private SchDocumentPageOptionsType GetPageOptionsType()
        {
            // With no data objects the page options type falls back to Standard.
            return this.DataObjectsInternal != null ? (SchDocumentPageOptionsType)this.GetDataObjectPropertyValue("PageOptionsType") : SchDocumentPageOptionsType.Standard;
        }

        /// <summary>
        /// Sets the page options type.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        private void SetPageOptionsType(SchDocumentPageOptionsType newValue)
        {
            this.SetDataObjectPropertyValue("PageOptionsType", newValue);
            this.OnPropertyChanged("PageOptionsType");
        }

        /// <summary>
        /// Gets the sheet width of the document.
        /// </summary>
        private SmartNumericValue<int> GetSheetWidth() => this.DataObjectsInternal != null ? (int)this.GetDataObjectPropertyValue("SheetWidth") : null;

        /// <summary>
        /// Sets the sheet width for the current document object.
        /// </summary>
        /// <param name="newValue">The new sheet width value.</param>
        private void SetSheetWidth(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("SheetWidth", newValue);
            this.OnPropertyChanged("SheetWidth");
        }

        /// <summary>
        /// Gets the sheet height of the document.
        /// </summary>
        private SmartNumericValue<int> GetSheetHeight() => this.DataObjectsInternal != null ? (int)this.GetDataObjectPropertyValue("SheetHeight") : null;

        /// <summary>
        /// Sets the sheet height for the document.
        /// </summary>
        /// <param name="newValue">The new sheet height value.</param>
        private void SetSheetHeight(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("SheetHeight", newValue);
            this.OnPropertyChanged("SheetHeight");
        }

        /// <summary>
        /// Gets the sheet zone horizontal count.
        /// </summary>
        /// <returns>The sheet zone horizontal count.</returns>
        private int GetSheetZonesHorizontalCount() => this.DataObjectsInternal != null ? (int)this.GetDataObjectPropertyValue("SheetZonesHorizontalCount") : 0;

        /// <summary>
        /// Sets the sheet zone horizontal count.
        /// </summary>
        /// <param name="newValue">The new value for the sheet zone horizontal count.</param>
        private void SetSheetZonesHorizontalCount(int newValue)
        {
            this.SetDataObjectPropertyValue("SheetZonesHorizontalCount", newValue);
            this.OnPropertyChanged("SheetZonesHorizontalCount");
        }

        /// <summary>
        /// Gets the sheet zone count for vertical axes.
        /// </summary>
        /// <returns>The sheet zone count for vertical axes.</returns>
        private int GetSheetZonesVerticalCount() => this.DataObjectsInternal != null ? (int)this.GetDataObjectPropertyValue("SheetZonesVerticalCount") : 0;

        /// <summary>
        /// Sets the sheet zone vertical count.
        /// </summary>
        /// <param name="newValue">The new value for the sheet zone vertical count.</param>
        private void SetSheetZonesVerticalCount(int newValue)
        {
            this.SetDataObjectPropertyValue("SheetZonesVerticalCount", newValue);
            this.OnPropertyChanged("SheetZonesVerticalCount");
        }

        /// <summary>
        /// Gets the sheet borders margin width of the document.
        /// </summary>
        private SmartNumericValue<int> GetSheetMarginWidth() => this.DataObjectsInternal != null ? (int)this.GetDataObjectPropertyValue("SheetMarginWidth") : null;

        /// <summary>
        /// Sets the sheet borders margin width of the document.
        /// </summary>
        /// <param name="newValue">The new sheet margin width.</param>
        private void SetSheetMarginWidth(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("SheetMarginWidth", newValue);
            this.OnPropertyChanged("SheetMarginWidth");
        }
    }
}
