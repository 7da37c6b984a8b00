/*
 * Backs a properties-panel view of schematic generic components. Each editable property reads and
 * writes a named value on the selected data objects through base-class helpers. It also keeps a
 * footprint collection, a generic-parameters model and a PCB footprint preview in step. A reload
 * runs in this order: refresh the generic cache, reload the generic data, reload the footprints,
 * then the async ReloadComponentDetails looks up a footprint GUID and builds the preview, and
 * RefreshFootprint turns that preview into SelectedFootprintData. Shared flags coordinate the
 * steps: isReloadBlocked stops OnReload, suppressFootprintChanging and IsLoadindComponentDetails
 * mute footprint collection events, and IsMainContentReloading drops change notifications for the
 * two nested models.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.UI;
using Melnotro.Edp.UI.Contracts;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Edp.UI.Controls;
using Melnotro.Edp.UI.Wrappers.SCH;
using Melnotro.GenericComponents.Contracts;
using InteractiveProperties.Providers.SCH.Views.Extensions;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    using global::InteractiveProperties.Providers.SCH.Views;
    using global::InteractiveProperties.Providers.SCH.Views.ViewModels;

    /// <summary>
    /// Every value this view model exposes comes from DataObjectsInternal cast to
    /// SchGenericComponentDataObject, so with no data objects assigned each getter falls back to a
    /// default instead of reading.
    /// </summary>
    [WarmUp]
    public class SchGenericComponentViewModel : SchParametrizedGroupViewModel, ISchComponentData, INavigableViewModel, IFootprintsCollectionSource
    {
        /// <summary>
        /// Used by NavigateToProperty and also handed to the base class.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        /// <summary>
        /// Read only in RefreshFootprint's last branch, when a successful, loaded preview is turned
        /// into footprint data.
        /// </summary>
        private readonly IPcbFootprintService pcbFootprintService;
        /// <summary>
        /// Told about the vault dialog after ChooseFromLibrary, and also passed to the footprint
        /// collection view model.
        /// </summary>
        private readonly IViewRepresentationService viewRepresentationService;

        /// <summary>
        /// True only while ReloadFootprints runs the collection's own reload, so CurrentItem
        /// changes raised by that reload do not trigger RefreshFootprint; ReloadComponentDetails
        /// runs right after instead.
        /// </summary>
        private bool suppressFootprintChanging = false;
        /// <summary>
        /// Backing field for IsLoadindComponentDetails; true while the footprint GUID lookup is
        /// being awaited, during which RefreshFootprint and FootprintCollectionPropertyChanged
        /// return early.
        /// </summary>
        private bool isLoadingComponentDetails;

        /// <summary>
        /// Backing field for IsMainContentReloading, which is set only around the body of OnReload.
        /// </summary>
        private bool isMainContentReloading;

        /// <summary>
        /// Changed only through SetBlockReloadValue, the callback given to the footprint
        /// collection; while it is true OnReload returns without doing anything.
        /// </summary>
        private bool isReloadBlocked;
        /// <summary>
        /// The footprint last written into SelectedFootprintData; RefreshFootprint compares it with
        /// the current item to skip a rebuild unless one is forced.
        /// </summary>
        private ISchFootprint displayFootprintWrapper;

        /// <summary>
        /// Result of the last preview lookup; null until ReloadComponentDetails first runs and
        /// again after ImmediateCleanupWrappers, and while null RefreshFootprint stops once the PCB
        /// server is loaded.
        /// </summary>
        private ComponentPreviewModel componentPreview;
        /// <summary>
        /// Lazily created command backing fields; chooseFromLibraryCommand stays null until first
        /// read, which is why Suspend and Resume use ?. on it.
        /// </summary>
        private ICommand navigateToObjectCommand;
        private RelayCommand chooseFromLibraryCommand;
        /// <summary>
        /// Backing field for ShowFootprint, which RefreshFootprint sets to false while placing and
        /// true otherwise.
        /// </summary>
        private bool showFootprint;
        private PcbFootprintData selectedFootprintData;
        private SimpleCommand loadComponentFootprintCommand;

        #region Bindable Properties
        /// <summary>
        /// Each supress flag guards one property setter against re-entry: it is set before the
        /// matching Set call and cleared in finally, and any nested assignment to the same property
        /// while it is set is dropped silently.
        /// </summary>
        private bool supressDesignator;
        private bool supressDesignatorVisible;
        private bool supressDesignatorLocked;
        private bool supressDescription;
        private bool supressComment;
        private bool supressCommentVisible;
        private bool supressRotation;
        private bool supressX;
        private bool supressY;
        private bool supressUniqueId;
        private bool supressDesignItemId;
        private bool supressSourceLibraryName;
        private bool supressUseLibraryName;
        private bool supressDatabaseTableName;
        private bool supressUseDBTableName;
        private bool supressVaultGUID;
        private bool supressRevisionGUID;
        private bool supressItemGUID;
        #endregion

        /// <summary>
        /// The footprint collection must be built before its PropertyChanged is subscribed, and
        /// AddCommands must exist before ReloadCommandsTypes clears it, so these steps keep this
        /// order.
        /// </summary>
        public SchGenericComponentViewModel(
            INavigationSchService navigationSchService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService,
            IPcbFootprintService pcbFootprintService,
            IViewRepresentationService viewRepresentationService)
            : base(true, false, navigationSchService, settingsService, analyticsService)
        {
            this.navigationSchService = navigationSchService;
            this.pcbFootprintService = pcbFootprintService;
            this.viewRepresentationService = viewRepresentationService;
            // The collection gets two callbacks: OnCurrentFootprintChanged, which pushes the
            // selection to every data object and reloads details, and SetBlockReloadValue, through
            // which it can switch OnReload off.
            FootprintCollectionViewModel = new SchGenericFootprintCollectionViewModel(this, OnCurrentFootprintChanged, SetBlockReloadValue, viewRepresentationService, analyticsService);
            FootprintCollectionViewModel.PropertyChanged += FootprintCollectionPropertyChanged;
            GenericParametersModel = new GenericParametersViewModel(this);

            AddCommands = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.MenuItem>();

            ReloadCommandsTypes();
        }

        public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.MenuItem> AddCommands { get; }

        /// <summary>
        /// Created on first read; its string parameter is a property name, sent together with all
        /// data objects to the navigation service.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ??= new RelayCommand<string>(NavigateToProperty);

        /// <summary>
        /// Gets generic component footprints collection view model.
        /// </summary>
        [HiddenForMultiselection]
        public SchGenericFootprintCollectionViewModel FootprintCollectionViewModel { get; }

        /// <summary>
        /// Gets generic parameters view model.
        /// </summary>
        [HiddenForMultiselection]
        public GenericParametersViewModel GenericParametersModel { get; }

        /// <summary>
        /// Raises a change on every set, even for an unchanged value; while true, OnPropertyChanged
        /// drops notifications for ParametersViewModel and FootprintCollectionViewModel.
        /// </summary>
        public bool IsMainContentReloading
        {
            get => isMainContentReloading;
            set
            {
                isMainContentReloading = value;
                OnPropertyChanged(nameof(IsMainContentReloading));
            }
        }

        /// <summary>
        /// Gets comment name.
        /// </summary>
        public string CommentName => DataObjects?.FirstOrDefault()?.IsFilelessMode ?? false ? Resources.NameText : Resources.CommentText;

        /// <summary>
        /// Gets a Boolean value indicating if nested from current component models can be navigated.
        /// The method checks the common conditions for all models: is it project symbols or already in process of adding new symbol into schematic sheet.
        /// </summary>
        [ViewGeneratorIgnore]
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// Can always execute; kept as a RelayCommand field so SuspendCommands and ResumeCommands
        /// can reach it once it has been created.
        /// </summary>
        public ICommand ChooseFromLibraryCommand =>
            chooseFromLibraryCommand ??= new RelayCommand(_ => ChooseFromLibrary(), _ => true, nameof(ChooseFromLibraryCommand), this);

        /// <summary>
        /// Acts only when the generic components service entry has no instance; it then asks the
        /// component search, if one is returned, to update its generic components cache.
        /// </summary>
        private void EnsureGenericFiltersValuesAreLoaded()
        {
            if (GenericComponentsServiceEntry.Instance is null)
            {
                EDP.Utils.GetComponentSearch()?.UpdateGenericComponentsCache();
            }
        }

        /// <summary>
        /// Only the first data object opens the vault chooser, and the rest of the selection is
        /// passed as an extra filter. For example, with A, B and C selected, A.ChooseFromVault([B,
        /// C]) is called. Afterwards DesignItemId is re-raised and the dialog is reported to the
        /// representation service; with no data objects nothing happens.
        /// </summary>
        private void ChooseFromLibrary()
        {
            var component = DataObjects.FirstOrDefault();

            if (component != null)
            {
                var additionalFilter = DataObjects.Where(x => x != component).ToArray();
                component.ChooseFromVault(additionalFilter);

                OnPropertyChanged(nameof(DesignItemId));

                viewRepresentationService.ViewModelDialogPresented(this);
            }
        }

        /// <summary>
        /// Returns early when there are no data objects, when the collection has blocked reloads,
        /// or when any object blocks footprint collection updates. The steps below must run in
        /// order because the footprints depend on freshly reloaded generic data.
        /// </summary>
        protected override void OnReload()
        {
            if (DataObjects is null
                || isReloadBlocked
                || DataObjects.Any(o => o.IsFootPrintsCollectionUpdateBlocked))
            {
                return;
            }

            IsMainContentReloading = true;

            try
            {
                EnsureGenericFiltersValuesAreLoaded();
                GenericParametersModel.ReloadGenericData();

                // Captured before ReloadFootprints, because ReloadComponentDetails can replace
                // componentPreview; an already loaded preview therefore forces the current
                // footprint to be rebuilt.
                var isComponentPreviewLoaded = componentPreview != null && componentPreview.IsLoaded;

                ReloadFootprints(isComponentPreviewLoaded);

                // The parameter value column is hidden in fileless mode.
                ParametersViewModel.IsValueColumnVisible = !IsFilelessMode;

                // Runs while IsMainContentReloading is still true, so any ParametersViewModel or
                // FootprintCollectionViewModel notification raised during it is dropped.
                base.OnReload();
            }
            finally
            {
                // Reset in finally so an exception cannot leave the nested-model notifications
                // muted.
                IsMainContentReloading = false;
            }

            // Reached only when the reload body did not throw; ReloadCommandsTypes currently just
            // empties AddCommands.
            ReloadCommandsTypes();
        }

        private void NavigateToProperty(string propertyName) => navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);

        private void ReloadCommandsTypes()
        {
            AddCommands.Clear();
        }

        /// <summary>
        /// Navigates to nested object (like parameter or footprints).
        /// </summary>
        /// <param name="nestedObject">Reference to nested object (should be from consistence editing mode).</param>
        public override void FocusNestedObject(object nestedObject)
        {
            // Resolution is delegated to the first data object; the out values are read only when
            // it returns true, and with no data objects nothing happens.
            string focusedPropertyName;
            bool focusClearSelection;
            object objectToFocus;
            if (DataObjects?.FirstOrDefault()?.GetNestedObjectForFocus(nestedObject, out focusedPropertyName, out focusClearSelection, out objectToFocus) == true)
            {
                if (focusedPropertyName != null)
                {
                    FocusedPropertyName = focusedPropertyName;
                }

                // The parameter selection is replaced by the resolved object, cast with as to
                // ISchParameter before it is added.
                if (focusClearSelection)
                {
                    ParametersViewModel.Items.SelectedItems.Clear();
                    ParametersViewModel.Items.SelectedItems.Add(objectToFocus as ISchParameter);
                }
            }
        }

        /// <summary>
        /// Each subscription here is paired with the unsubscription in OnDataObjectUnassigned, so
        /// an unassigned object stops calling DataObjectPropertyChanged.
        /// </summary>
        public override void OnDataObjectAssigned(IDataObject dataObject)
        {
            if (dataObject is INotifyPropertyChanged notifyPropertyChanged)
            {
                notifyPropertyChanged.PropertyChanged += DataObjectPropertyChanged;
            }
        }

        public override void OnDataObjectUnassigned(IDataObject dataObject)
        {
            if (dataObject is INotifyPropertyChanged notifyPropertyChanged)
            {
                notifyPropertyChanged.PropertyChanged -= DataObjectPropertyChanged;
            }

            base.OnDataObjectUnassigned(dataObject);
        }

        /// <summary>
        /// Only an IsCurrent change arriving while placing triggers a full Reload; every other
        /// property change from a data object is ignored.
        /// </summary>
        private void DataObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ISchFootprint.IsCurrent) && IsPlacing)
            {
                Reload();
            }
        }

        /// <summary>Called when a property has value changed.</summary>
        /// <param name="propertyName">Name of the property.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // Example: OnPropertyChanged("ParametersViewModel") during OnReload is swallowed,
            // while "Designator" is still raised.
            if (IsMainContentReloading && IsReloadableModels(propertyName))
            {
                return;
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Names of the two nested models whose notifications are muted during a main reload.
        /// </summary>
        private bool IsReloadableModels(string propertyName)
        {
            return propertyName == nameof(ParametersViewModel) || propertyName == nameof(FootprintCollectionViewModel);
        }

        /// <summary>
        /// Only Designator gets a postprocess converter, the backspace-removal one with
        /// special-symbol handling; all other properties return null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(Designator))
            {
                return BackspaceRemovalValueConverter.WithSpecialSymbolConverter;
            }
            return null;
        }

        /// <summary>
        /// A new list is built on each call: the unique-id, schematic location and generic
        /// component behaviors.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(UniqueIdBehavior),
                typeof(SchLocationBehavior),
                typeof(SchGenericComponentBehavior)
            };
        }

        /// <summary>
        /// Suspends the base commands, the library command if it has been created, and the
        /// footprint collection's commands; ResumeCommands reverses the same three.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            chooseFromLibraryCommand?.Suspend();
            FootprintCollectionViewModel.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();
            chooseFromLibraryCommand?.Resume();
            FootprintCollectionViewModel.ResumeCommands();
        }

        /// <summary>
        /// Dropping the preview makes the next RefreshFootprint stop early, once the PCB server is
        /// loaded, until ReloadComponentDetails builds a new one; the footprint items are disposed
        /// before the base cleanup.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            componentPreview = null;
            FootprintCollectionViewModel.DisposeItems();

            base.ImmediateCleanupWrappers();
        }

        public bool Footprints { get; set; }

        /// <summary>
        /// Raises a change only when the value actually differs, unlike IsMainContentReloading.
        /// </summary>
        public bool ShowFootprint
        {
            get => showFootprint;

            set
            {
                if (showFootprint != value)
                {
                    showFootprint = value;
                    OnPropertyChanged(nameof(ShowFootprint));
                }
            }
        }

        /// <summary>
        /// Has a private setter and is written only by RefreshFootprint.
        /// </summary>
        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public PcbFootprintData SelectedFootprintData
        {
            get => selectedFootprintData;
            private set
            {
                selectedFootprintData = value;
                OnPropertyChanged(nameof(SelectedFootprintData));
            }
        }

        /// <summary>
        /// Created on first read; runs LoadFootprint.
        /// </summary>
        [ViewGeneratorIgnore]
        public SimpleCommand LoadComponentFootprintCommand => this.loadComponentFootprintCommand ??= new SimpleCommand(LoadFootprint);

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public bool IsLoadindComponentDetails
        {
            get => isLoadingComponentDetails;
            set
            {
                isLoadingComponentDetails = value;
                OnPropertyChanged(nameof(IsLoadindComponentDetails));
            }
        }

        /// <summary>
        /// Starts the PCB server module when it is absent, then forces a details reload.
        /// ReloadComponentDetails is async void, so the timer stops at its first await, not when
        /// the lookup completes; the stop also runs if an exception is thrown.
        /// </summary>
        private void LoadFootprint()
        {
            var timer = this.StartRecordTime();
            try
            {
                if (!IsPcbServerLoaded())
                {
                    DXP.GlobalVars.Client.StartServer("PCB");
                }

                this.ReloadComponentDetails(true);
            }
            finally
            {
                this.StopRecordTime(timer, "LoadComponentFootprintCommand");
            }
        }

        /// <summary>
        /// Async void, so the caller resumes at the first await. Data objects are updated one at a
        /// time in sequence, and a forced details reload follows whether or not that loop threw;
        /// with no data objects nothing happens.
        /// </summary>
        private async void OnCurrentFootprintChanged(ISchFootprint footprint)
        {
            if (this.DataObjects == null)
            {
                return;
            }

            try
            {
                foreach (var dataObject in this.DataObjects)
                {
                    await dataObject.SetGenericFootprintSelected();
                }
            }
            catch (Exception)
            {
                // A failed footprint GUID lookup leaves the remaining objects as they are; the
                // details are still reloaded.
            }

            ReloadComponentDetails(true);
        }

        /// <summary>
        /// Passed to the footprint collection as its way to switch OnReload off and back on.
        /// </summary>
        private void SetBlockReloadValue(bool value)
        {
            this.isReloadBlocked = value;
        }

        /// <summary>
        /// The PCB server counts as loaded when a server module named "PCB" can be found.
        /// </summary>
        private bool IsPcbServerLoaded()
        {
            var pcbServer = DXP.GlobalVars.Client.GetServerModuleByName("PCB");

            return pcbServer != null;
        }

        /// <summary>
        /// With no current footprint, a placeholder preview is stored and the method returns early,
        /// but finally still calls RefreshFootprint. When placing, or when the PCB server is
        /// absent, the preview is left unchanged and only the refresh runs.
        /// </summary>
        private async void ReloadComponentDetails(bool forceLoadFootprint = false)
        {
            try
            {
                var footprint = FootprintCollectionViewModel.CurrentItem;
                if (footprint == null)
                {
                    componentPreview = new ComponentPreviewModel(null, string.Empty);
                    return;
                }

                if (!this.IsPlacing && this.IsPcbServerLoaded())
                {
                    // Set before the await so CurrentItem events and refreshes arriving meanwhile
                    // are ignored; finally clears it before RefreshFootprint, which would
                    // otherwise stop at its own loading check.
                    IsLoadindComponentDetails = true;
                    // The GUID is looked up from the generic model's current component type
                    // together with the footprint's name.
                    var footprintGuid = await GenericComponentParametersProvider.Instance.GetFootPrintGuid(this.GenericParametersModel.GetCurrentComponentType(), footprint.Name);

                    componentPreview = FootprintHelper.GetFootPrintPreviewModel(footprintGuid);
                }
            }
            catch (Exception)
            {
                // A failed lookup keeps the previous preview; the finally block still refreshes
                // the displayed footprint.
            }
            finally
            {
                IsLoadindComponentDetails = false;
                this.RefreshFootprint(forceLoadFootprint);
            }
        }

        /// <summary>
        /// The checks run in this order: placing, then PCB server absent, then no preview, then
        /// details still loading, then footprint already shown and not forced. Example: if
        /// footprint F is already displayed and forceReloadCurrent is false, the method returns;
        /// after OnCurrentFootprintChanged the force flag is true, so F is rebuilt.
        /// </summary>
        private void RefreshFootprint(bool forceReloadCurrent = false)
        {
            ShowFootprint = !this.IsPlacing;

            if (this.IsPlacing)
            {
                return;
            }

            var footprint = FootprintCollectionViewModel.CurrentItem;

            // This branch runs even when componentPreview is null and records the footprint as
            // displayed.
            if (!IsPcbServerLoaded())
            {
                SelectedFootprintData = FootprintHelper.GetPcbFootprintNotLoaded(footprint);
                displayFootprintWrapper = footprint;
                return;
            }

            if (this.componentPreview is null)
            {
                return;
            }

            if (this.IsLoadindComponentDetails)
            {
                return;
            }

            // object.Equals also treats two nulls as equal, so a null current item that is already
            // recorded is skipped too.
            if (object.Equals(displayFootprintWrapper, FootprintCollectionViewModel.CurrentItem) && !forceReloadCurrent)
            {
                return;
            }

            // Three outcomes follow. A failed preview gives data carrying its error message. A
            // successful preview that is not loaded gives the not-loaded placeholder. Only a
            // loaded preview builds real data through the footprint service.
            if (!componentPreview.IsSuccess)
            {
                // The ?. reads are there because the current item can be null when this runs.
                SelectedFootprintData = new PcbFootprintData
                {
                    Description = footprint?.Description,
                    Name = footprint?.Name,
                    ErrorMessage = componentPreview.ErrorMessage,
                    IsLoaded = componentPreview.IsLoaded
                };
            }
            else if (!componentPreview.IsLoaded)
            {
                SelectedFootprintData = FootprintHelper.GetPcbFootprintNotLoaded(footprint);
            }
            else
            {
                SelectedFootprintData = FootprintHelper.GetFootprintByCurrentItem(this.pcbFootprintService, componentPreview, footprint, forceReloadCurrent);
            }

            // Recorded after any of the three branches, so later unforced refreshes of the same
            // footprint are skipped.
            displayFootprintWrapper = footprint;
        }

        /// <summary>
        /// Muted while footprints reload or details load; otherwise only a "CurrentItem" change
        /// triggers an unforced refresh.
        /// </summary>
        private void FootprintCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (suppressFootprintChanging || IsLoadindComponentDetails)
            {
                return;
            }

            if (string.Equals(e.PropertyName, "CurrentItem"))
            {
                RefreshFootprint();
            }
        }

        /// <summary>
        /// Uses a direct cast, so a "Footprints" value of any other non-null type throws
        /// InvalidCastException.
        /// </summary>
        public SchFootprintWrapperCollection GetFootprints() => (SchFootprintWrapperCollection)GetDataObjectPropertyValue("Footprints");

        /// <summary>
        /// Returns null when no data objects are assigned.
        /// </summary>
        public IEnumerable<IFootprintSource> GetFootprintSources() => DataObjects;

        /// <summary>
        /// False with no data objects; true as soon as any one of them reports a vault link.
        /// </summary>
        public bool IsSheetComponentLinkedToVault()
        {
            if (this.DataObjects == null)
            {
                return false;
            }

            return this.DataObjects.Any(dataObject => dataObject.IsSheetComponentLinkedToVault());
        }

        /// <summary>
        /// False when the generic model is missing or reports itself unavailable.
        /// </summary>
        public bool IsGenericModeAvailable()
        {
            return GenericParametersModel?.IsAvailable ?? false;
        }

        /// <summary>
        /// The flag is cleared in finally, so a throwing collection reload cannot leave CurrentItem
        /// events muted; the details reload then runs with the caller's force flag.
        /// </summary>
        public void ReloadFootprints(bool forceReloadCurrentFootprint = false)
        {
            try
            {
                suppressFootprintChanging = true;
                FootprintCollectionViewModel.ReloadFootprints();
            }
            finally
            {
                suppressFootprintChanging = false;
            }

            ReloadComponentDetails(forceReloadCurrentFootprint);
        }

        #region Bindable Properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchGenericComponentDataObject);

        /// <summary>
        /// Each read re-wraps DataObjectsInternal in a lazy Cast, which throws during enumeration
        /// for an element of another type; assigning the same reference is a no-op that raises no
        /// change.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchGenericComponentDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchGenericComponentDataObject>(); }
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }
        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Generic Component";
        /// <summary>
        /// Designator gets focus by default.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "Designator";
        /// <summary>
        /// Reads and writes go through GetDesignator and SetDesignator. If a handler of the change
        /// raised inside SetDesignator writes Designator again, that nested write is dropped. The
        /// same guard pattern repeats for each editable property below.
        /// </summary>
        [EditorAvailable(Rt_Schematic.TObjectAttribute.TObjectDesignator)]
        public string Designator
        {
            get => GetDesignator();
            set
            {
                if (!supressDesignator)
                {
                    try
                    {
                        supressDesignator = true;
                        SetDesignator(value);
                    }
                    finally
                    {
                        supressDesignator = false;
                    }
                }
            }
        }

        /// <summary>
        /// Guarded by supressDesignatorVisible; the value is stored on the data objects as
        /// "DesignatorVisible".
        /// </summary>
        public bool DesignatorVisible
        {
            get => GetDesignatorVisible();
            set
            {
                if (!supressDesignatorVisible)
                {
                    try
                    {
                        supressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        supressDesignatorVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Guarded by supressDesignatorLocked; the value is stored as "DesignatorLocked".
        /// </summary>
        public bool DesignatorLocked
        {
            get => GetDesignatorLocked();
            set
            {
                if (!supressDesignatorLocked)
                {
                    try
                    {
                        supressDesignatorLocked = true;
                        SetDesignatorLocked(value);
                    }
                    finally
                    {
                        supressDesignatorLocked = false;
                    }
                }
            }
        }
        /// <summary>
        /// Guarded by supressDescription; the value is stored as "Description".
        /// </summary>
        [EditorAvailable(Rt_Schematic.TObjectAttribute.TObjectDesignItemDescription)]
        public string Description
        {
            get => GetDescription();
            set
            {
                if (!supressDescription)
                {
                    try
                    {
                        supressDescription = true;
                        SetDescription(value);
                    }
                    finally
                    {
                        supressDescription = false;
                    }
                }
            }
        }
        /// <summary>
        /// Guarded by supressComment; the value is stored as "Comment".
        /// </summary>
        [EditorAvailable(Rt_Schematic.TObjectAttribute.TObjectComment)]
        public string Comment
        {
            get => GetComment();
            set
            {
                if (!supressComment)
                {
                    try
                    {
                        supressComment = true;
                        SetComment(value);
                    }
                    finally
                    {
                        supressComment = false;
                    }
                }
            }
        }

        /// <summary>
        /// Guarded by supressCommentVisible; the value is stored as "CommentVisible".
        /// </summary>
        public bool CommentVisible
        {
            get => GetCommentVisible();
            set
            {
                if (!supressCommentVisible)
                {
                    try
                    {
                        supressCommentVisible = true;
                        SetCommentVisible(value);
                    }
                    finally
                    {
                        supressCommentVisible = false;
                    }
                }
            }
        }
        /// <summary>
        /// Reads back rDegrees0 when no data objects are assigned.
        /// </summary>
        public TRotationBy90 Rotation
        {
            get => GetRotation();
            set
            {
                if (!supressRotation)
                {
                    try
                    {
                        supressRotation = true;
                        SetRotation(value);
                    }
                    finally
                    {
                        supressRotation = false;
                    }
                }
            }
        }

        /// <summary>
        /// The getter unboxes an int and converts it, while the setter passes the SmartNumericValue
        /// to the data objects unchanged.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        supressX = false;
                    }
                }
            }
        }
        /// <summary>
        /// Same conversion and placing rule as X, for the "Y" value.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [Melnotro.Designer.InteractiveProperties.Views.HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (!supressY)
                {
                    try
                    {
                        supressY = true;
                        SetY(value);
                    }
                    finally
                    {
                        supressY = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only; it is false with no data objects.
        /// </summary>
        public bool IsFilelessMode => GetIsFilelessMode();

        /// <summary>
        /// Guarded by supressUniqueId; the value is stored as "UniqueId".
        /// </summary>
        [DisplayName("Unique Id")]
        public string UniqueId
        {
            get => GetUniqueId();
            set
            {
                if (!supressUniqueId)
                {
                    try
                    {
                        supressUniqueId = true;
                        SetUniqueId(value);
                    }
                    finally
                    {
                        supressUniqueId = false;
                    }
                }
            }
        }
        /// <summary>
        /// Both are read-only and null with no data objects.
        /// </summary>
        public string LibraryIdentifier => GetLibraryIdentifier();
        public string LibraryPath => GetLibraryPath();
        /// <summary>
        /// Also re-raised by ChooseFromLibrary after the vault choice.
        /// </summary>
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
        /// <summary>
        /// Guarded by supressSourceLibraryName; the value is stored as "SourceLibraryName".
        /// </summary>
        [DisplayName("Library Name")]
        public string SourceLibraryName
        {
            get => GetSourceLibraryName();
            set
            {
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
        /// <summary>
        /// Guarded by supressUseLibraryName; the value is stored as "UseLibraryName".
        /// </summary>
        [DisplayName("UseLibraryName")]
        public bool UseLibraryName
        {
            get => GetUseLibraryName();
            set
            {
                if (!supressUseLibraryName)
                {
                    try
                    {
                        supressUseLibraryName = true;
                        SetUseLibraryName(value);
                    }
                    finally
                    {
                        supressUseLibraryName = false;
                    }
                }
            }
        }
        /// <summary>
        /// Guarded by supressDatabaseTableName; the value is stored as "DatabaseTableName".
        /// </summary>
        [DisplayName("Table Name")]
        public string DatabaseTableName
        {
            get => GetDatabaseTableName();
            set
            {
                if (!supressDatabaseTableName)
                {
                    try
                    {
                        supressDatabaseTableName = true;
                        SetDatabaseTableName(value);
                    }
                    finally
                    {
                        supressDatabaseTableName = false;
                    }
                }
            }
        }
        /// <summary>
        /// Guarded by supressUseDBTableName; the value is stored as "UseDBTableName".
        /// </summary>
        [DisplayName("UseDBTableName")]
        public bool UseDBTableName
        {
            get => GetUseDBTableName();
            set
            {
                if (!supressUseDBTableName)
                {
                    try
                    {
                        supressUseDBTableName = true;
                        SetUseDBTableName(value);
                    }
                    finally
                    {
                        supressUseDBTableName = false;
                    }
                }
            }
        }
        /// <summary>
        /// The three GUID properties follow the same guarded pattern, each with its own flag.
        /// </summary>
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

        /// <summary>
        /// With no data objects, getters return a default without touching the data: null for
        /// strings, X and Y, false for booleans.
        /// </summary>
        private string GetDesignator()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("Designator");
        }

        /// <summary>
        /// Each setter writes to the data objects first and then raises the change, so listeners
        /// read the new value.
        /// </summary>
        private void SetDesignator(string newValue)
        {
            this.SetDataObjectPropertyValue("Designator", newValue);
            this.OnPropertyChanged("Designator");
        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal is null)
                return false;
            return (bool)this.GetDataObjectPropertyValue("DesignatorVisible");
        }

        private void SetDesignatorVisible(bool newValue)
        {
            this.SetDataObjectPropertyValue("DesignatorVisible", newValue);
            this.OnPropertyChanged("DesignatorVisible");
        }

        private bool GetDesignatorLocked()
        {
            if (DataObjectsInternal is null)
                return false;
            return (bool)this.GetDataObjectPropertyValue("DesignatorLocked");
        }

        private void SetDesignatorLocked(bool newValue)
        {
            this.SetDataObjectPropertyValue("DesignatorLocked", newValue);
            this.OnPropertyChanged("DesignatorLocked");
        }

        private string GetDescription()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("Description");
        }

        private void SetDescription(string newValue)
        {
            this.SetDataObjectPropertyValue("Description", newValue);
            this.OnPropertyChanged("Description");
        }

        private string GetComment()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("Comment");
        }

        private void SetComment(string newValue)
        {
            this.SetDataObjectPropertyValue("Comment", newValue);
            this.OnPropertyChanged("Comment");
        }

        private bool GetCommentVisible()
        {
            if (DataObjectsInternal is null)
                return false;
            return (bool)this.GetDataObjectPropertyValue("CommentVisible");
        }

        private void SetCommentVisible(bool newValue)
        {
            this.SetDataObjectPropertyValue("CommentVisible", newValue);
            this.OnPropertyChanged("CommentVisible");
        }

        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal is null)
                return TRotationBy90.rDegrees0;
            // Casts the stored value directly, so it must already be a TRotationBy90.
            return (TRotationBy90)this.GetDataObjectPropertyValue("Rotation");
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            this.SetDataObjectPropertyValue("Rotation", newValue);
            this.OnPropertyChanged("Rotation");
        }

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal is null)
                return null;
            // Unboxing needs an exact boxed int; a null or other type throws before the conversion
            // to SmartNumericValue<int>.
            return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("X");
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("X", newValue);
            this.OnPropertyChanged("X");
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal is null)
                return null;
            return (SmartNumericValue<int>)(int)this.GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            this.SetDataObjectPropertyValue("Y", newValue);
            this.OnPropertyChanged("Y");
        }

        private bool GetIsFilelessMode()
        {
            if (DataObjectsInternal is null)
                return false;
            // Backs IsFilelessMode, which controls the value column in OnReload.
            return (bool)this.GetDataObjectPropertyValue("IsFilelessMode");
        }

        private string GetUniqueId()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("UniqueId");
        }

        private void SetUniqueId(string newValue)
        {
            this.SetDataObjectPropertyValue("UniqueId", newValue);
            this.OnPropertyChanged("UniqueId");
        }

        /// <summary>
        /// Library identifier and path have only getters, with no matching setters.
        /// </summary>
        private string GetLibraryIdentifier()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("LibraryIdentifier");
        }

        private string GetLibraryPath()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("LibraryPath");
        }

        private string GetDesignItemId()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("DesignItemId");
        }

        private void SetDesignItemId(string newValue)
        {
            this.SetDataObjectPropertyValue("DesignItemId", newValue);
            this.OnPropertyChanged("DesignItemId");
        }

        private string GetSourceLibraryName()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("SourceLibraryName");
        }

        private void SetSourceLibraryName(string newValue)
        {
            this.SetDataObjectPropertyValue("SourceLibraryName", newValue);
            this.OnPropertyChanged("SourceLibraryName");
        }

        private bool GetUseLibraryName()
        {
            if (DataObjectsInternal is null)
                return false;
            return (bool)this.GetDataObjectPropertyValue("UseLibraryName");
        }

        private void SetUseLibraryName(bool newValue)
        {
            this.SetDataObjectPropertyValue("UseLibraryName", newValue);
            this.OnPropertyChanged("UseLibraryName");
        }

        private string GetDatabaseTableName()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("DatabaseTableName");
        }

        private void SetDatabaseTableName(string newValue)
        {
            this.SetDataObjectPropertyValue("DatabaseTableName", newValue);
            this.OnPropertyChanged("DatabaseTableName");
        }

        private bool GetUseDBTableName()
        {
            if (DataObjectsInternal is null)
                return false;
            return (bool)this.GetDataObjectPropertyValue("UseDBTableName");
        }

        private void SetUseDBTableName(bool newValue)
        {
            this.SetDataObjectPropertyValue("UseDBTableName", newValue);
            this.OnPropertyChanged("UseDBTableName");
        }

        /// <summary>
        /// The GUID getters return null when no data objects are assigned.
        /// </summary>
        private string GetVaultGUID()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("VaultGUID");
        }

        private void SetVaultGUID(string newValue)
        {
            this.SetDataObjectPropertyValue("VaultGUID", newValue);
            this.OnPropertyChanged("VaultGUID");
        }

        private string GetRevisionGUID()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("RevisionGUID");
        }

        private void SetRevisionGUID(string newValue)
        {
            this.SetDataObjectPropertyValue("RevisionGUID", newValue);
            this.OnPropertyChanged("RevisionGUID");
        }

        private string GetItemGUID()
        {
            if (DataObjectsInternal is null)
                return null;
            return (string)this.GetDataObjectPropertyValue("ItemGUID");
        }

        /// <summary>
        /// Completes the GUID setters: write, then raise the change for "ItemGUID".
        /// </summary>
        private void SetItemGUID(string newValue)
        {
            this.SetDataObjectPropertyValue("ItemGUID", newValue);
            this.OnPropertyChanged("ItemGUID");
        }
        #endregion
    }
}
