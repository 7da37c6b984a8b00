/*
 * Backs the properties panel for one or more selected schematic components: each scalar property
 * reads and writes the selected SchComponentDataObject instances through the base class's
 * GetDataObjectPropertyValue and SetDataObjectPropertyValue, while commands act on the first data
 * object and hand it the rest where needed. Child view models for footprints, models, links,
 * supply chain and issues are built once in the constructor and refreshed on each reload. A reload
 * clears cached collections and sources, reloads the children synchronously, then awaits
 * reusable-block, supply-chain and vault data, and rebuilds pin presenters later on the
 * dispatcher. Footprint previews come from the library helper service and are shown only while not
 * placing.
 */
using Melnotro.Common.Wpf;
using Melnotro.ComponentHealth.Common;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Wrappers.DynamicParameter;
using InteractiveProperties.Providers.SCH.Views.Properties;
using InteractiveProperties.Providers.SCH.Views.Contracts;
using InteractiveProperties.Providers.SCH.Views.Extensions;
using InteractiveProperties.Providers.SCH.Views.ViewModels;
using InteractiveProperties.Providers.SCH.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using IDataObject = Melnotro.Designer.InteractiveProperties.Contracts.IDataObject;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.Interfaces.DataHelpers;
using Melnotro.Edp.UI.Contracts;
using Melnotro.Edp.UI.Contracts.Services;
using Melnotro.Edp.UI.Controls;
using Melnotro.Edp.UI.Wrappers.SCH;
using DevExpress.Mvvm.Native;
using rt_basic;
using Rt_Schematic;
using RT_Workspace;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using MenuItem = System.Windows.Controls.MenuItem;
using MessageBox = Melnotro.Controls.Wpf.MessageBox;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Serves as the data source for several panel sections through its interfaces, so the vault,
    /// reusable-block, footprint and dynamic-parameter view models it creates call back into it.
    /// Several lookups pass a data object property name as a plain string, such as "Links",
    /// "Footprints" or "Models", so renaming that property elsewhere is not caught by the compiler
    /// here.
    /// </summary>
    [WarmUp]
    public class SchComponentViewModel : SchParametrizedGroupViewModel, IComponentVaultItem, ISchComponentData, IVaultSource, ISupplyChainDataSource,
        INavigableViewModel, IAdditionalCommandProvider, IHasPartChoices, IFootprintsCollectionSource, IReuseBlockSource, ISchComponentDataProvider,
        IDynamicParametersCollectionSource
    {
        /// <summary>
        /// Services handed in by the constructor: navigation serves NavigateToProperty, the library
        /// helper builds the component preview, the footprint service is passed to FootprintHelper
        /// when a loaded preview is turned into footprint data, and the view representation service
        /// is told when a dialog has been shown.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        private readonly ILibraryHelperService libraryHelperService;
        private readonly IPcbFootprintService pcbFootprintService;
        private readonly IViewRepresentationService viewRepresentationService;
  

        /// <summary>
        /// Cached grouped view of the selectable component sources; setting it to null makes the
        /// next read of AvailableComponentSources build a fresh list.
        /// </summary>
        private ICollectionView availableComponent;
        /// <summary>
        /// Cached placeholder source built from SourceLibraryName; it is cleared on every main
        /// reload so a changed library name gives a new placeholder.
        /// </summary>
        private IComponentSource unknownSource;
        /// <summary>
        /// Result of the last preview request; RefreshFootprint does nothing past the placing and
        /// PCB-server checks while this is null, and cleanup sets it back to null.
        /// </summary>
        private ComponentPreviewModel componentPreview;
        /// <summary>
        /// Footprint last turned into SelectedFootprintData; RefreshFootprint compares against it
        /// to skip rebuilding the same preview.
        /// </summary>
        private ISchFootprint displayFootprintWrapper;
        /// <summary>
        /// Set while the footprint collection reloads so CurrentItem changes made by that reload do
        /// not trigger a preview refresh of their own.
        /// </summary>
        private bool suppressFootprintChanging;

        /// <summary>
        /// Lazily filled from the first data object by AvailableParts; cleared on reload so the
        /// next read rebuilds it.
        /// </summary>
        private Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentPartWrapper> availableParts;

        /// <summary>
        /// Lazily filled from the first data object by AvailableModes; cleared on reload like the
        /// parts list.
        /// </summary>
        private Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentModeWrapper> availableModes;

        private ICommand navigateToObjectCommand;

        private ICommand navigateToDesignReuseCommand;

        private ICommand navigateToReuseSourceCommand;

        /// <summary>
        /// Whether the footprint preview area is shown; RefreshFootprint sets it to the inverse of
        /// IsPlacing.
        /// </summary>
        private bool showFootprint = false;
        private SimpleCommand loadComponentFootprintCommand;

        private RelayCommand validateLinkCommand;

        private RelayCommand chooseFromLibraryCommand;

        private RelayCommand editPinsCommand;

        private RelayCommand jumpToPinCommand;

        private RelayCommand addPinCommand;

        private RelayCommand removePinsCommand;

        private ICommand exploreLibraryCommand;

        private RelayCommand toggleAlternativeFunctionNamesCommand;

        /// <summary>
        /// Cached component source; null means the next read of Source asks the data objects again.
        /// </summary>
        private ComponentSource? source;

        /// <summary>
        /// Backing value of SelectedSource; reload code writes it directly to avoid the setter,
        /// which would try to relink the components.
        /// </summary>
        private IComponentSource selectedSource;

        /// <summary>
        /// While true, SelectedSource's setter ignores new values, so a rebuilt source list or a
        /// change already in progress cannot start another library change.
        /// </summary>
        private bool supressSelectedSourceChanged;

        /// <summary>
        /// True while a preview request is awaited; the footprint change handler and
        /// RefreshFootprint both bail out during that time.
        /// </summary>
        private bool isLoadindComponentDetails;

        /// <summary>
        /// True while ReloadMainContentData runs; the OnPropertyChanged override uses it to drop
        /// notifications for child view models.
        /// </summary>
        private bool isMainContentReloading;

        /// <summary>
        /// Token source for vault loading; once cancelled it is replaced, because a cancelled
        /// source stays cancelled and could not serve the next load.
        /// </summary>
        private CancellationTokenSource vaultSourceCancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Token source for reusable-block loading, replaced after cancellation for the same reason
        /// as the vault one.
        /// </summary>
        private CancellationTokenSource reusableBlockCancelTokenSource = new CancellationTokenSource();




        /// <summary>
        /// Delegates to SchHelper, so the answer does not depend on the current selection.
        /// </summary>
        public override bool CanShowLessParameters
        {
            get { return SchHelper.CanShowMoreOrLessParameters(); }
        }

        /// <summary>
        /// Parameters of components can always be added to favourites, whatever the selection.
        /// </summary>
        public override bool CanAddParametersToFavorite
        {
            get { return true; }
        }

        /// <summary>
        /// Order matters here: ReloadCommandsTypes at the end reads AddItemCommand from the
        /// footprint, parameter, link and rule view models, so the child view models and
        /// AddCommands must exist before it runs. ParametersViewModel and RulesViewModel come from
        /// the base constructor.
        /// </summary>
        public SchComponentViewModel(
            INavigationSchService navigationSchService,
            ILibraryHelperService libraryHelperService,
            IPcbFootprintService pcbFootprintService,
            IViewRepresentationService viewRepresentationService,
            ISettingsService settingsService,
            IAnalyticsService analyticsService,
            IColorService colorService,
            IVaultHelperService vaultHelperService)
            : base(true, true, navigationSchService, settingsService, analyticsService)
        {
            this.navigationSchService = navigationSchService;
            this.libraryHelperService = libraryHelperService;
            this.pcbFootprintService = pcbFootprintService;
            this.viewRepresentationService = viewRepresentationService;

            // The only extra command is pin editing; reading EditPinsCommand here creates that
            // lazy command during construction.
            additionalCommands = new[]
            {
                new AdditionalCommandModel
                {
                    Name = Resources.PinsText,
                    Command = EditPinsCommand
                }
            };

            // CanPlaceName takes the value IsReuseBlockNameAvailable has at this moment; later
            // changes to the data objects are not pushed into it by this assignment.
            ReusableBlockSource = new ReusableBlockViewModel(this, colorService, vaultHelperService)
            {
                CanPlaceName = IsReuseBlockNameAvailable
            };

            // The vault source view model is created with a fixed identifier string that is passed
            // through unchanged.
            VaultSource = new VaultSourceViewModel(this, "CB3C11C4-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService);

            LibrarySource = new LibrarySourceViewModel(this);

            FootprintCollectionViewModel = new SchFootprintCollectionViewModel(this, viewRepresentationService, analyticsService);
            // User changes of the current footprint flow back through
            // FootprintCollectionPropertyChanged to refresh the preview.
            FootprintCollectionViewModel.PropertyChanged += FootprintCollectionPropertyChanged;

            ModelsViewModel = new SchModelsCollectionViewModel(this, viewRepresentationService);

            SupplyChainViewModel = new SchSupplyChainViewModel(this);

            LinksViewModel = new SchLinksCollectionViewModel(this, settingsService);

            ComponentIssuesViewModel = new SchComponentIssuesViewModel(this);

            // Created empty here and filled by ReloadCommandsTypes, which clears and refills it on
            // every reload.
            AddCommands = new ObservableCollection<MenuItem>();

            // Virtual call from the constructor, so a derived override runs before that derived
            // class's own constructor body.
            ReloadCommandsTypes();
        }

        /// <summary>
        /// Supply chain is hidden in fileless mode; the same flag gates the part choice summary and
        /// whether reload fetches supply chain data.
        /// </summary>
        public bool IsSupplyChainVisible => !IsFilelessMode;

        /// <summary>
        /// Rebuilds the Add menu in a fixed order: footprint, then each model implementation
        /// command, then parameter, link and rule. Rerun on reload so the model entries follow
        /// whatever ReloadModelTypes produced.
        /// </summary>
        protected virtual void ReloadCommandsTypes()
        {
            AddCommands.Clear();
            AddCommands.Add(new MenuItem()
            {
                Header = Resources.FootprintText,
                Command = FootprintCollectionViewModel.AddItemCommand
            });

            // The model view model supplies ready-made menu items, which are inserted as they are
            // rather than wrapped.
            foreach (var comand in ModelsViewModel.AddImplementationCommands)
            {
                AddCommands.Add(comand);
            }

            AddCommands.Add(new MenuItem()
            {
                Header = Resources.ParameterText,
                Command = ParametersViewModel.AddItemCommand
            });

            AddCommands.Add(new MenuItem()
            {
                Header = Resources.LinkText,
                Command = LinksViewModel.AddLinkItemCommand
            });

            AddCommands.Add(new MenuItem()
            {
                Header = Resources.RuleText,
                Command = RulesViewModel.AddItemCommand
            });
        }

        /// <summary>
        /// Reacts only to CurrentItem changes made by the user; changes during a footprint reload
        /// or while the preview is loading are ignored, since those paths refresh the preview
        /// themselves.
        /// </summary>
        private void FootprintCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (suppressFootprintChanging || IsLoadindComponentDetails)
                return;
            if (string.Equals(e.PropertyName, nameof(FootprintCollectionViewModel.CurrentItem)))
            {
                RefreshFootprint(FootprintCollectionViewModel.CurrentItem);
            }
        }

        /// <summary>
        /// Keeps one entry per data object, including null for objects without reusable block info,
        /// and materialises the list; ItemRevisions below filters out the nulls and stays lazy.
        /// </summary>
        public IEnumerable<ReusableBlockInfo> ReusableBlocks => DataObjects?.Select(x => x.ReusableBlockInfo).ToList();

        /// <summary>
        /// Explicit interface member, so callers see only data objects that carry reusable block
        /// info.
        /// </summary>
        IEnumerable<IVaultItemRevision> IReuseBlockSource.ItemRevisions => DataObjects?.Where(x => x.ReusableBlockInfo != null).Select(x => x.ReusableBlockInfo);

        /// <summary>
        /// Visible only when all three hold; ReusableBlockSource is cast to VaultSourceViewModel to
        /// read IsInVault, so that cast has to succeed for the check to run.
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleReuseBlock => ((VaultSourceViewModel)ReusableBlockSource)?.IsInVault == true
            && ReusableBlockSource?.IsReusableBlockInfoAvailable == true
            && SchHelper.IsReuseBlock();

        public bool CanNavigateToReuseBlockName() => true;

        /// <summary>
        /// Goes through NavigateToObjectCommand rather than calling the navigation service
        /// directly, so the analytics timing in NavigateToProperty also covers this path.
        /// </summary>
        public void NavigateToReuseBlockName()
        {
            NavigateToObjectCommand.Execute("ReuseBlockName");
        }

        /// <summary>
        /// The first data object decides whether the nested object can be focused and reports the
        /// property to focus and, optionally, a parameter to select; with no data objects nothing
        /// happens.
        /// </summary>
        public override void FocusNestedObject(object nestedObject)
        {
            var primaryPropertyName = String.Empty;
            var selectNestedItem = false;
            object nestedElement = null;
            // Compared with true because a null chain yields null, which must count as not
            // handled.
            if (DataObjects?.FirstOrDefault()?.GetNestedObjectForFocus(nestedObject, out primaryPropertyName,
                    out selectNestedItem, out nestedElement) == true)
            {
                if (primaryPropertyName != null)
                {
                    FocusedPropertyName = primaryPropertyName;
                }

                // Replaces the whole parameter selection with the single nested element, cast to
                // ISchParameter.
                if (selectNestedItem)
                {
                    ParametersViewModel.Items.SelectedItems.Clear();
                    ParametersViewModel.Items.SelectedItems.Add(nestedElement as ISchParameter);
                }
            }
        }

        /// <summary>
        /// Exposed for the reusable and library source view models that receive this instance.
        /// </summary>
        [ViewGeneratorIgnore]
        public ILibraryHelperService LibraryHelperService
        {
            get { return libraryHelperService; }
        }

        [ViewGeneratorIgnore]
        public ObservableCollection<MenuItem> AddCommands { get; }

        /// <summary>
        /// Behaviour types the panel attaches for components: unique id, location, vault and
        /// component-specific behaviour.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof (UniqueIdBehavior),
                typeof (SchLocationBehavior),
                typeof (ComponentVaultBehavior),
                typeof (SchComponentBehavior)
            };
        }


        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SchLinkWrapper> Links
        {
            get { return GetLinks(); }
        }

        /// <summary>
        /// Reads the links wrapper collection by name from the data objects; the cast throws if
        /// that property holds another type.
        /// </summary>
        private ViewModelWrapperCollection<SchLinkWrapper> GetLinks()
        {
            return (ViewModelWrapperCollection<SchLinkWrapper>)GetDataObjectPropertyValue("Links");
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToObjectCommand
        {
            // Each command is created on first read and reused; the parameter is the property name
            // to navigate to.
            get { return navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty)); }
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToDesignReuseCommand
        {
            get { return navigateToDesignReuseCommand ?? (navigateToDesignReuseCommand = new SimpleCommand(NavigateToDesignReuse, CanNavigateToDesignReuse)); }
        }

        [ViewGeneratorIgnore]
        public ICommand NavigateToReuseSourceCommand
        {
            get { return navigateToReuseSourceCommand ?? (navigateToReuseSourceCommand = new SimpleCommand(NavigateToComponent)); }
        }

        public string ReuseBlockSourceType => Title;
        public string ReuseBlockSource => Designator;

        /// <summary>
        /// Returns the panel from the design reuse view to the component view and refreshes
        /// properties that depend on that flag.
        /// </summary>
        private void NavigateToComponent()
        {
            IsDesignReuseVisible = false;
            this.UpdateDependentProperties(nameof(IsDesignReuseVisible));
        }

        /// <summary>
        /// Design reuse navigation is unavailable while the panel shows filtered properties.
        /// </summary>
        private bool CanNavigateToDesignReuse()
        {
            return DisplayMode != PropertiesPanelDisplayMode.FilteredProperties;
        }

        private bool isDesignReuseVisible;

        /// <summary>
        /// Changing this also raises Title, since the title and DataObjectTypeDisplayName depend on
        /// which view is shown.
        /// </summary>
        public bool IsDesignReuseVisible
        {
            get { return isDesignReuseVisible; }
            set
            {
                if (isDesignReuseVisible != value)
                {
                    isDesignReuseVisible = value;
                    OnPropertyChanged(nameof(IsDesignReuseVisible));
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        private void NavigateToDesignReuse()
        {
            IsDesignReuseVisible = true;
            this.UpdateDependentProperties(nameof(IsDesignReuseVisible));
        }

        /// <summary>
        /// Times the navigation only when analytics is enabled; the report sits in finally so a
        /// navigation that throws is still timed.
        /// </summary>
        private void NavigateToProperty(string propertyName)
        {
            Stopwatch stopwatch = null;
            // Stopwatch stays null when analytics is off, which the finally block checks before
            // reporting.
            if (AnalyticsService?.Enabled == true)
            {
                stopwatch = Stopwatch.StartNew();
            }

            // All selected data objects are passed, so navigation targets every selected
            // component, not just the first.
            try
            {
                navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
            }
            finally
            {
                // Enabled is read again, so if analytics was switched on mid-call no stopwatch
                // exists and nothing is reported.
                if (AnalyticsService?.Enabled == true && stopwatch is { })
                {
                    stopwatch.Stop();
                    AnalyticsService.ReportCommandExecutingTime(this, nameof(NavigateToObjectCommand), propertyName, stopwatch.ElapsedMilliseconds);
                }
            }
        }

        /// <summary>
        /// Each assigned data object is watched so footprint changes while placing can trigger a
        /// reload; the unassign override removes the same handler.
        /// </summary>
        public override void OnDataObjectAssigned(IDataObject dataObject)
        {
            if (dataObject is INotifyPropertyChanged neededObject)
            {
                neededObject.PropertyChanged += DataObjectPropertyChanged;
            }
        }

        /// <summary>
        /// Detaches before the base clean-up so no event arrives for an object the base has already
        /// let go.
        /// </summary>
        public override void OnDataObjectUnassigned(IDataObject dataObject)
        {
            if (dataObject is INotifyPropertyChanged neededObject)
            {
                neededObject.PropertyChanged -= DataObjectPropertyChanged;
            }

            base.OnDataObjectUnassigned(dataObject);
        }

        /// <summary>
        /// Only a footprint's IsCurrent change while placing causes a full reload; other property
        /// changes are left to their own bindings.
        /// </summary>
        private void DataObjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ISchFootprint.IsCurrent) && IsPlacing)
            {
                Reload();
            }
        }

        [HiddenForMultiselection]
        public SchFootprintCollectionViewModel FootprintCollectionViewModel { get; }

        public SchModelsCollectionViewModel ModelsViewModel { get; }
        public SchSupplyChainViewModel SupplyChainViewModel { get; }
        public SchLinksCollectionViewModel LinksViewModel { get; }
        public SchComponentIssuesViewModel ComponentIssuesViewModel { get; }

        /// <summary>
        /// Footprint wrappers read from the data objects by name; the footprint collection view
        /// model reaches them through IFootprintsCollectionSource.
        /// </summary>
        public SchFootprintWrapperCollection GetFootprints()
        {
            return (SchFootprintWrapperCollection)GetDataObjectPropertyValue("Footprints");
        }

        /// <summary>
        /// The data objects themselves act as footprint sources.
        /// </summary>
        public IEnumerable<IFootprintSource> GetFootprintSources()
        {
            return DataObjects;
        }

        public IReadOnlyCollection<IDynamicParameter> GetDynamicParameters()
        {
            return (IReadOnlyCollection<IDynamicParameter>)GetDataObjectPropertyValue("DynamicParameters");
        }

        public IEnumerable<IDynamicParametersSource> GetDynamicParametersSources()
        {
            return DataObjects;
        }

        public bool Footprints { get; set; }




        /// <summary>
        /// Raises a change only when the value actually differs.
        /// </summary>
        public bool ShowFootprint
        {
            get { return showFootprint; }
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
        /// Preview data for the current footprint, produced by RefreshFootprint.
        /// </summary>
        Melnotro.Edp.UI.Controls.PcbFootprintData selectedFootprintData;

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public Melnotro.Edp.UI.Controls.PcbFootprintData SelectedFootprintData
        {
            get { return selectedFootprintData; }
            // Raises a change on every assignment, even if the same instance is set again.
            private set
            {
                selectedFootprintData = value;
                OnPropertyChanged(nameof(SelectedFootprintData));
            }
        }


        [HiddenForMultiselection]
        public SchModelWrapperCollection Models
        {
            get
            {
                return GetModels();
            }
        }

        private SchModelWrapperCollection GetModels()
        {
            return (SchModelWrapperCollection)GetDataObjectPropertyValue("Models");
        }

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public ReusableBlockViewModel ReusableBlockSource { get; }

        /// <summary>
        /// Needs supply chain to be visible, a single selection and a component found in a vault.
        /// </summary>
        public bool IsVisiblePartChoiceSummary => IsSupplyChainVisible && !MultiSelectionMode && VaultSource?.IsInVault == true;

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public LibrarySourceViewModel LibrarySource { get; }

        /// <summary>
        /// Runs LoadFootprint, which starts the PCB server if needed and forces a fresh preview.
        /// </summary>
        [ViewGeneratorIgnore]
        public SimpleCommand LoadComponentFootprintCommand { get { return loadComponentFootprintCommand ?? (loadComponentFootprintCommand = new SimpleCommand(LoadFootprint)); } }






        /// <summary>
        /// Pin presenter cache; stays null while the data objects expose no pins, so each read of
        /// Pins tries again.
        /// </summary>
        private ViewModelWrapperCollection<SchPinWrapperPresenter> pins;

        /// <summary>
        /// Built on first read; ReloadPins later refreshes its contents instead of replacing the
        /// collection.
        /// </summary>
        [HiddenForMultiselection]
        public ViewModelWrapperCollection<SchPinWrapperPresenter> Pins => pins ?? (pins = CreatePinPresenterCollection());

        /// <summary>
        /// Wraps each pin wrapper from the data objects in a presenter sharing the one style
        /// provider; returns null when the data objects report no pins.
        /// </summary>
        private ViewModelWrapperCollection<SchPinWrapperPresenter> CreatePinPresenterCollection()
        {
            var result = new ViewModelWrapperCollection<SchPinWrapperPresenter>(DataObjects);

            var originalWrappers = (IEnumerable<SchPinWrapper>)GetDataObjectPropertyValue(nameof(Pins));

            // The collection already built above is dropped in this case, so Pins reads as null.
            if (originalWrappers == null)
                return null;

            // Presenters keep the wrapper order given by the data objects.
            foreach (var wrapper in originalWrappers)
            {
                result.Add(new SchPinWrapperPresenter(wrapper, styleDataProvider));
            }

            return result;
        }

        /// <summary>
        /// Focused pin in the pin grid; the setter raises a change only when Equals reports a
        /// different pin.
        /// </summary>
        SchPinWrapperPresenter focusedSchPin;
        [ViewGeneratorIgnore]
        public SchPinWrapperPresenter FocusedSchPin
        {
            get { return focusedSchPin; }
            set
            {
                if (!Equals(value, focusedSchPin))
                {
                    focusedSchPin = value;
                    OnPropertyChanged(nameof(FocusedSchPin));
                }
            }
        }
        [ViewGeneratorIgnore]
        public ICommand ValidateLinkCommand
        {
            get
            {
                // Enabled only while SelectedSource passes IsValidComponentSource.
                return validateLinkCommand ??
                       (validateLinkCommand = new RelayCommand(p => ValidateLink(), IsValidComponentSource, nameof(ValidateLinkCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand ChooseFromLibraryCommand
        {
            get
            {
                return chooseFromLibraryCommand ??
                       (chooseFromLibraryCommand = new RelayCommand(p => ChooseFromLibrary(), p => true, nameof(ChooseFromLibraryCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand UpdateToLatestRevisionCommand
        {
            get
            {
                // No update-to-latest command is exposed here; the getter returns null.
                return null;
            }
        }

        [ViewGeneratorIgnore]
        public ICommand EditPinsCommand
        {
            get
            {
                return editPinsCommand ??
                       (editPinsCommand = new RelayCommand(p => EditPins(), p => true, nameof(EditPinsCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand JumpToPinCommand
        {
            get
            {
                // Enabled only with exactly one selected pin, which is the pin JumpToPin jumps to.
                return jumpToPinCommand ??
                       (jumpToPinCommand =
                           new RelayCommand(JumpToPin, it => Pins.SelectedItems != null && Pins.SelectedItems.Count == 1, nameof(JumpToPinCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand AddPinCommand
        {
            get
            {
                return addPinCommand ??
                       (addPinCommand = new RelayCommand(AddPin, it => true, nameof(AddPinCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand RemovePinsCommand
        {
            get
            {
                // Enabled whenever at least one pin is selected.
                return removePinsCommand ??
                       (removePinsCommand =
                           new RelayCommand(RemovePins, it => Pins.SelectedItems != null && Pins.SelectedItems.Count > 0, nameof(RemovePinsCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand ExploreLibraryCommand
        {
            get
            {
                return exploreLibraryCommand ??
                    (exploreLibraryCommand = new RelayCommand(ExploreLibrary, IsValidComponentSource, nameof(ExploreLibraryCommand), this));
            }
        }

        [ViewGeneratorIgnore]
        public ICommand ToggleAlternativeFunctionNamesCommand
        {
            get
            {
                return toggleAlternativeFunctionNamesCommand ??
                       (toggleAlternativeFunctionNamesCommand = new RelayCommand(p => ToggleAlternativeFunctionNames(),
                           p => true,
                           nameof(ToggleAlternativeFunctionNamesCommand),
                           this));
            }
        }

        /// <summary>
        /// A source is valid when it is known and, for a library path, not one whose path holds the
        /// text of the VaultGUID name. Example: a component not in a vault with a library path
        /// containing "VaultGuid" gives false, since both sides are lowered to "vaultguid".
        /// </summary>
        private bool IsValidComponentSource(object obj)
        {
            if (SelectedSource == null || SelectedSource is UnknownInfo)
            {
                return false;
            }

            // The nameof text is lowered before the search, so the match ignores case.
            if (
                !VaultSource.IsInVault && SelectedSource is LibraryInfo
                        &&
                        ((LibraryInfo)SelectedSource).Path?.ToLower().Contains(nameof(VaultGUID).ToLower()) == true
                ) //for the libs from vault.
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens either the vault explorer or the library explorer for the first data object, after
        /// notifying the user when a vault component cannot be found.
        /// </summary>
        private void ExploreLibrary(object obj)
        {
            // A component whose source says vault but which was not found in one gets only the
            // information message and nothing is opened.
            if (Source == ComponentSource.Vault && !VaultSource.IsInVault)
            {
                MessageBox.Show(Resources.ComponentNotFoundInLibrariesText, Resources.InformationText, MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Vault membership decides which explorer to open; only the first data object is
            // shown.
            if (VaultSource.IsInVault)
            {
                DataObjects?.FirstOrDefault()?.ShowInVaultExplorer();
            }
            else
            {
                DataObjects?.FirstOrDefault()?.ShowLibraryInExplorer();
            }
            // Reported after either explorer opens, but not on the early message-box return.
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        /// <summary>
        /// Suspends the pin, link validation and library choice commands plus the three child view
        /// models' commands; ResumeCommands mirrors this list, so a command added to one belongs in
        /// the other.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();

            addPinCommand?.Suspend();
            jumpToPinCommand?.Suspend();
            removePinsCommand?.Suspend();
            editPinsCommand?.Suspend();
            validateLinkCommand?.Suspend();
            chooseFromLibraryCommand?.Suspend();

            LinksViewModel.SuspendCommands();
            FootprintCollectionViewModel.SuspendCommands();
            ModelsViewModel.SuspendCommands();
        }

        /// <summary>
        /// Resumes the same set SuspendCommands stopped, in the same order.
        /// </summary>
        public override void ResumeCommands()
        {
            base.ResumeCommands();

            addPinCommand?.Resume();
            jumpToPinCommand?.Resume();
            removePinsCommand?.Resume();
            editPinsCommand?.Resume();
            validateLinkCommand?.Resume();
            chooseFromLibraryCommand?.Resume();

            LinksViewModel.ResumeCommands();
            FootprintCollectionViewModel.ResumeCommands();
            ModelsViewModel.ResumeCommands();
        }

        /// <summary>
        /// Built on first read from the first data object's parts; reload clears it and raises the
        /// property so bindings read it again.
        /// </summary>
        [HiddenForMultiselection]
        public Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentPartWrapper> AvailableParts => availableParts ?? (availableParts = GetComponentParts());

        /// <summary>
        /// Returns an empty collection rather than null when there are no data objects or no parts.
        /// </summary>
        private Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentPartWrapper> GetComponentParts()
        {
            var result = new Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentPartWrapper>();

            var parts = DataObjects?.FirstOrDefault()?.GetParts();

            // Parts come only from the first data object, so in a multi-selection the list
            // reflects that component.
            if (parts is null) return result;
            else result.AddRange(parts);

            return result;
        }

        /// <summary>
        /// Same lazy pattern as AvailableParts, holding the first data object's modes.
        /// </summary>
        public Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentModeWrapper> AvailableModes => availableModes ?? (availableModes = GetComponentModes());

        private Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentModeWrapper> GetComponentModes()
        {
            var result = new Melnotro.Controls.Wpf.ObservableCollectionEx<SchComponentModeWrapper>();

            var modes = DataObjects?.FirstOrDefault()?.GetModes();

            if (modes is null) return result;
            else result.AddRange(modes);

            return result;
        }

        /// <summary>
        /// Static map from component kind to its display text, shared by every instance.
        /// </summary>
        public Dictionary<TComponentKind, string> ComponentKinds => componentKinds;

        /// <summary>
        /// Validates the link of the first data object only and records how long the command took,
        /// even when there is nothing to validate.
        /// </summary>
        private void ValidateLink()
        {
            var timer = StartRecordTime();
            try
            {
                var component = DataObjects?.FirstOrDefault();

                if (component == null)
                    return;

                component.ValidateLink();
            }
            finally
            {
                StopRecordTime(timer, nameof(ValidateLinkCommand));
            }
        }

        /// <summary>
        /// The first data object runs the library choice and receives every other selected object,
        /// so one choice applies to the whole selection. Afterwards the source caches are reset so
        /// the panel shows the new library.
        /// </summary>
        private void ChooseFromLibrary()
        {
            var component = DataObjects.FirstOrDefault();
            if (component != null)
            {
                // Excludes only the first object by reference; every other object is passed along.
                var massive = DataObjects.Where(x => x != component).ToArray();

                component.ChooseFromLibrary(massive);

                // Source must be cleared before the source list is rebuilt, because both read the
                // updated component data.
                UpdateSource();
                UpdateComponentSource();
                OnPropertyChanged(nameof(DesignItemId));
                viewRepresentationService.ViewModelDialogPresented(this);
            }
        }

        /// <summary>
        /// Rebuilds the source list and picks the matching source without relinking anything: the
        /// suppress flag stays set while the list is replaced, so a binding pushing SelectedSource
        /// back meanwhile is ignored.
        /// </summary>
        private void UpdateComponentSource()
        {
            // Cleared again below; SelectedSource's setter checks it before changing any library.
            supressSelectedSourceChanged = true;
            availableComponent = null;
            OnPropertyChanged(nameof(AvailableComponentSources));
            selectedSource = null;
            // Assigned to the field, not the property, so the setter's relinking logic is not
            // triggered.
            selectedSource = GetComponentSource();

            supressSelectedSourceChanged = false;
            OnPropertyChanged(nameof(SelectedSource));
        }

        /// <summary>
        /// Drops the cached Source and refreshes its dependents; ReloadSource does the same without
        /// the dependent update.
        /// </summary>
        private void UpdateSource()
        {
            source = null;
            OnPropertyChanged(nameof(Source));
            this.UpdateDependentProperties(nameof(Source));
        }

        /// <summary>
        /// Opens the pin editor on the first data object with the selected pins, or with an empty
        /// list when nothing is selected.
        /// </summary>
        private void EditPins()
        {
            var component = DataObjects.FirstOrDefault();
            if (component is null)
                return;

            var wrappers = new List<SchPinWrapper>();

            // An empty list is passed rather than null when no pin is selected.
            if (Pins.SelectedItems is not null && Pins.SelectedItems.Count > 0)
                wrappers.AddRange(Pins.SelectedItems.Select(it => it.PinWrapper));

            component.EditPins(wrappers);
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        /// <summary>
        /// Jumps to the first selected pin; the command's can-execute allows this only with exactly
        /// one selection.
        /// </summary>
        private void JumpToPin(object param)
        {
            var selectedPin = Pins.SelectedItems?.FirstOrDefault();
            var component = DataObjects.FirstOrDefault();

            if (component is not null && selectedPin is not null)
            {
                component.JumpToPin(selectedPin.PinWrapper);
            }
        }

        /// <summary>
        /// Adds a pin through the first data object, then finds the matching wrapper among the
        /// current pins by designator and selects and focuses a presenter for it. Example: a new
        /// pin with designator 5 is looked up as the first wrapper whose Designator equals 5.
        /// </summary>
        private void AddPin(object param)
        {
            var component = DataObjects.FirstOrDefault();
            var newPin = component?.AddPin();

            if (newPin != null)
            {
                // Pins are read again because the new pin is matched against the wrapper list the
                // data objects now expose.
                var wrappers = (IEnumerable<SchPinWrapper>)GetDataObjectPropertyValue("Pins");

                // Matching by designator takes the first hit, so with duplicate designators the
                // earlier pin wins.
                newPin = wrappers.FirstOrDefault(it => it.Designator == newPin.Designator);

                if (newPin != null)
                {

                    // Uses the shared style provider like every other pin presenter.
                    var pinpresenter = new SchPinWrapperPresenter(newPin, styleDataProvider);

                    Pins.SelectedItems.Clear();
                    Pins.SelectedItems.Add(pinpresenter);

                    FocusedSchPin = pinpresenter;
                }
            }
        }

        /// <summary>
        /// Removes the selected pins through the first data object; with a null selection null is
        /// passed on.
        /// </summary>
        private void RemovePins(object param)
        {
            var component = DataObjects.FirstOrDefault();
            if (component is null)
                return;

            component.RemovePins(Pins.SelectedItems?.Select(pp => pp.PinWrapper));
        }


        /// <summary>
        /// Text of the form "&lt;part text&gt; &lt;PartID&gt;/&lt;PartCount&gt;", using PartID's
        /// string form.
        /// </summary>
        public string PartInformation => $"{Resources.PartText} {PartID}/{PartCount}";

        /// <summary>
        /// Read lazily and cached; a null value from the data objects yields None without caching,
        /// so the next read asks again.
        /// </summary>
        public ComponentSource Source
        {
            get
            {
                if (!source.HasValue)
                {
                    // Read by name from the data objects and unboxed to the enum below.
                    var result = GetDataObjectPropertyValue("Source");

                    // None is not stored, so a source that appears later is picked up.
                    if (result is null)
                        return ComponentSource.None;

                    source = (ComponentSource)result;
                }
                return source.Value;
            }
            // Raises the change and dependents only when the new value differs from the cache,
            // including the case where the cache is still empty.
            set
            {
                if (source != value)
                {
                    source = value;
                    OnPropertyChanged(nameof(Source));
                    this.UpdateDependentProperties(nameof(Source));
                }
            }
        }

        /// <summary>
        /// Hidden for multiselection when the objects differ; true only when the vault source found
        /// the component.
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource => VaultSource?.IsInVault == true;

        /// <summary>
        /// Starts tracking the comment and designator font wrappers of the new selection and
        /// collapses the parameter and link lists to their short form.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            // Paired with RemoveWrapperInspect in OnDataObjectsChanging, so wrappers of the old
            // selection stop being tracked before new ones are watched.
            WrapperInspect(nameof(CommentFont), CommentFont);
            WrapperInspect(nameof(DesignatorFont), DesignatorFont);
            // Each new selection starts with the shortened parameter list.
            if (ParametersViewModel != null)
                ParametersViewModel.ShowAll = false;

            if (ParametersViewModel != null)
                LinksViewModel.ShowAll = false;
        }

        /// <summary>
        /// Stops tracking the font wrappers before the data objects are replaced, while they still
        /// belong to the old selection.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            RemoveWrapperInspect(nameof(CommentFont));
            RemoveWrapperInspect(nameof(DesignatorFont));
        }

        /// <summary>
        /// Applies an edit on a tracked font wrapper to every data object, choosing the comment or
        /// designator setters by which wrapper changed. Example: a colour change on CommentFont
        /// calls SetWrapperFont with SetCommentColor and SetCommentFontId for each object. Other
        /// wrapper changes are ignored here.
        /// </summary>
        public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {
            if (string.Equals(viewModelPropertyName, nameof(CommentFont)) ||
                string.Equals(viewModelPropertyName, nameof(DesignatorFont)))
            {
                foreach (var dataObject in DataObjects)
                {
                    // Decided per object, though it depends only on the view model property name.
                    bool isCommentFont = string.Equals(viewModelPropertyName, nameof(CommentFont));

                    // Method group casts pick the overload-free delegates so the two branches
                    // share a type.
                    Action<int> setFontIdMethod = isCommentFont ? (Action<int>)dataObject.SetCommentFontId : dataObject.SetDesignatorFontId;
                    Action<uint> setColorMethod = isCommentFont ? (Action<uint>)dataObject.SetCommentColor : dataObject.SetDesignatorColor;
                    SchFontWrapper current = isCommentFont ? dataObject.CommentFont : dataObject.DesignatorFont;

                    SchFontWrapper.SetWrapperFont(wrapperPropertyName, (SchFontWrapper)wrapper, current, setColorMethod, setFontIdMethod);
                }
            }
        }

        /// <summary>
        /// Main reload runs first; pins are rebuilt later at context-idle priority and not at all
        /// in dialog mode.
        /// </summary>
        protected override void OnReload()
        {
            OnReloadInternal();
            if (!IsDialogMode)
            {
                // Deferring lets the rest of the reload and layout finish before the pin
                // presenters are rebuilt.
                Dispatcher.CurrentDispatcher.InvokeAsync(ReloadPins, DispatcherPriority.ContextIdle);
            }
        }

        /// <summary>
        /// Runs synchronously up to the first await, so everything before the reusable block load
        /// finishes before OnReload continues; the later loads complete on continuations.
        /// </summary>
        private async void OnReloadInternal()
        {
            if (DataObjects == null)
            {
                return;
            }
            // Each reload starts on the component view, not the design reuse view.
            IsDesignReuseVisible = false;

            // An in-flight reusable block load is cancelled and gets a new token source for the
            // load started below.
            if (ReusableBlockSource.IsLoading)
            {
                reusableBlockCancelTokenSource.Cancel();
                reusableBlockCancelTokenSource = new CancellationTokenSource();
            }
            // Marks reusable block info unavailable and loading until the await below completes.
            ReusableBlockSource.IsReusableBlockInfoAvailable = false;
            ReusableBlockSource.IsLoading = true;
            // Reset in finally so a throwing reload does not leave child view model notifications
            // suppressed.
            IsMainContentReloading = true;
            try
            {
                ReloadMainContentData();
            }
            finally
            {
                IsMainContentReloading = false;
            }
            // Raised after the caches were cleared, so bindings rebuild parts, modes and sources
            // on their next read.
            OnPropertyChanged(nameof(AvailableParts));
            OnPropertyChanged(nameof(AvailableModes));
            OnPropertyChanged(nameof(AvailableComponentSources));
            // The source is recomputed and stored in the field; clearing the suppress flag set in
            // ReloadMainContentData re-enables user source changes.
            selectedSource = GetComponentSource();
            supressSelectedSourceChanged = false;
            OnPropertyChanged(nameof(SelectedSource));

            // A running vault load is cancelled and its token source replaced before the vault
            // load at the end starts.
            if (VaultSource.IsLoading)
            {
                vaultSourceCancelTokenSource.Cancel();
                vaultSourceCancelTokenSource = new CancellationTokenSource();
            }

            // Rebuilt here because ReloadModels may have changed the model implementation
            // commands.
            ReloadCommandsTypes();
            // Reusable block data loads first, then supply chain, then vault data, one after
            // another.
            await ReusableBlockSource.LoadDataAsync(reusableBlockCancelTokenSource.Token);
            ReusableBlockSource.IsLoading = false;
            this.UpdateDependentProperties(nameof(IsVisibleReuseBlock));
            // Supply chain data is fetched only when not in fileless mode.
            if (IsSupplyChainVisible)
            {
                await ReloadSupplyChainAsync();
            }
            // Uses the token source possibly replaced above, so a later reload can cancel this
            // load.
            await VaultSource.LoadDataAsync(vaultSourceCancelTokenSource.Token);
        }

        /// <summary>
        /// Clears every cache and reloads the synchronous parts of the panel in a fixed order,
        /// ending with the vault commands' can-execute refresh.
        /// </summary>
        private void ReloadMainContentData()
        {
            // Stays set until OnReloadInternal clears it, so SelectedSource cannot relink
            // components while sources are being rebuilt.
            supressSelectedSourceChanged = true;
            unknownSource = null;
            availableComponent = null;
            selectedSource = null;
            availableParts = null;
            availableModes = null;
            // Font wrappers raise their property changes so the font editors reread their values.
            CommentFont.NotifyPropertiesChanged();
            DesignatorFont.NotifyPropertiesChanged();
            // Every data object is flagged for a dynamic parameter refresh before the base reload
            // runs.
            DataObjects.ForEach(dataObject => dataObject.SetNeedsDynamicParametersRefresh());
            // Base reload runs after the caches are cleared and before the child collections
            // reload.
            base.OnReload();
            // A current footprint is forced to reload only when a preview was already loaded.
            ReloadFootprints(componentPreview?.IsLoaded == true);
            ReloadModels();
            ReloadLinks();
            ReloadSource();
            // Issues are reloaded after links and source so they see the updated component state.
            ComponentIssuesViewModel.Reload();
            // The value column is hidden in fileless mode.
            ParametersViewModel.IsValueColumnVisible = !IsFilelessMode;
            VaultSource.RaiseCommandCanExecuteChanged();
        }

        /// <summary>
        /// Raises a change on every assignment, including unchanged values.
        /// </summary>
        public bool IsMainContentReloading
        {
            get { return isMainContentReloading; }
            set
            {
                isMainContentReloading = value;
                OnPropertyChanged(nameof(IsMainContentReloading));
            }
        }

        /// <summary>
        /// Picks the source to show: an unknown placeholder when any data object is invalid,
        /// otherwise library or vault info, falling back to the cached unknown placeholder.
        /// </summary>
        private IComponentSource GetComponentSource()
        {
            if (DataObjects != null)
            {
                // A single invalid object makes the whole selection show as unknown; this
                // placeholder is created fresh each time.
                if (DataObjects.Any(x => !x.IsValidObject()))
                {
                    return new UnknownInfo(Resources.UnknownLibraryText);
                }
            }
            // Library info is used only when the component is not in a vault and VaultGUID is null
            // or empty; otherwise vault info. Example: not in a vault but VaultGUID set gives
            // vault info.
            return (!VaultSource.IsInVault && string.IsNullOrEmpty(VaultGUID) ? (IComponentSource)LibrarySource.GetLibraryInfo() : VaultSource.GetVaultInfo()) ?? GetUnknownSource();
        }

        /// <summary>
        /// Cached so repeated calls return the same placeholder, which lets the source list contain
        /// and match it.
        /// </summary>
        private IComponentSource GetUnknownSource()
        {
            return unknownSource ?? (unknownSource = new UnknownInfo(SourceLibraryName));
        }

        /// <summary>
        /// Releases child collections, supply chain data, parameters and pins before the base
        /// clean-up; each child disposes with its own deferred update handle.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            componentPreview = null;
            // A separate deferred update handle is obtained for each child collection.
            FootprintCollectionViewModel.DisposeItems(GetDeferredCollectionUpdate());
            ModelsViewModel.DisposeItems(GetDeferredCollectionUpdate());
            LinksViewModel.DisposeItems(GetDeferredCollectionUpdate());
            SupplyChainViewModel.Dispose();
            ParametersViewModel?.CleanUp();
            // Reading Pins here builds the presenter collection if it was not built yet.
            Pins?.Cleanup();

            base.ImmediateCleanupWrappers();
        }

        /// <summary>
        /// Rebuilds pin presenters from the data objects while keeping the user's selection and
        /// focused pin where those pins still exist.
        /// </summary>
        private void ReloadPins()
        {
            // Selection and focus are captured before the collection is cleared, since clearing
            // would lose them.
            var selectedItems = Pins?.SelectedItems?.ToArray();
            var focused = FocusedSchPin;
            var componentPins = (IEnumerable<SchPinWrapper>)GetDataObjectPropertyValue("Pins");

            // Nothing is rebuilt when either side is missing, leaving the current presenters in
            // place.
            if (Pins is null || componentPins is null)
                return;

            //clear both.
            Pins.Clear();
            Pins.SelectedItems.Clear();

            // New presenter instances are created, so the selection below is restored by equality,
            // not by reference.
            Pins.AddRange(componentPins.Select(it => new SchPinWrapperPresenter(it, styleDataProvider)));

            // Change events from the selection are held back until the block is disposed at the
            // end of the method.
            using var _ = Pins.SelectedItems.DeclareSuppressChangeEventsBlock();

            // Intersect uses the presenters' equality, so a pin kept across the reload is
            // reselected while a removed pin drops out.
            foreach (var pinPresenter in Pins.Intersect(selectedItems))
            {
                Pins.SelectedItems.Add(pinPresenter);
            }

            //check if the focused pin was removed from pins or not selected by the user.
            FocusedSchPin = Pins.SelectedItems.Contains(focused)
                ? focused
                : Pins.SelectedItems.LastOrDefault();

            // Raised last so bindings refresh after both pins and selection are in their final
            // state.
            Pins.NotifyPropertiesChanged();
        }

        /// <summary>
        /// Reloads the footprint list with CurrentItem notifications muted, then starts a preview
        /// reload without awaiting it.
        /// </summary>
        public void ReloadFootprints(bool forceReloadCurrentFootprint = false)
        {
            //suppress processing current footprint changed because ReloadFootprints sets current in last operation
            try
            {
                suppressFootprintChanging = true;
                FootprintCollectionViewModel.ReloadFootprints();
            }
            finally
            {
                suppressFootprintChanging = false;
            }
            // Runs after the flag is cleared; the preview refresh it triggers handles the new
            // current footprint.
            ReloadComponentDetails(forceReloadCurrentFootprint);
        }

        /// <summary>
        /// Clears the model list and reloads model types, then notifies bindings.
        /// </summary>
        public void ReloadModels()
        {
            ModelsViewModel.ClearItems();
            ModelsViewModel.ReloadModelTypes();
            ModelsViewModel.NotifyPropertiesChanged();
        }

        /// <summary>
        /// A link being edited is left alone so the reload does not discard the edit.
        /// </summary>
        private void ReloadLinks()
        {
            // The whole link reload is skipped in that case, not just the edited item.
            if (LinksViewModel.Items.IsEditing)
            {
                return;
            }
            LinksViewModel.ClearItems();
            LinksViewModel.NotifyPropertiesChanged();
        }

        /// <summary>
        /// Drops the cached source and raises Source without updating dependent properties.
        /// </summary>
        private void ReloadSource()
        {
            source = null;
            OnPropertyChanged(nameof(Source));
        }

        #region SupplyChainInformationModel

        /// <summary>
        /// Returns the supply chain reload task so the caller can await it.
        /// </summary>
        private Task ReloadSupplyChainAsync()
        {
            return SupplyChainViewModel.ReloadAsync();
        }

        /// <summary>
        /// True only when each of the six comment settings reports a defined value; one undefined
        /// value, such as a differing CommentX in a multi-selection, makes the whole group false.
        /// </summary>
        public bool CommentOtherSettingsValueDefined => IsPropertyValueDefined(nameof(CommentX))
                                              && IsPropertyValueDefined(nameof(CommentY))
                                              && IsPropertyValueDefined(nameof(CommentRotation))
                                              && IsPropertyValueDefined(nameof(CommentAutoposition))
                                              && IsPropertyValueDefined(nameof(CommentLocked))
                                              && IsPropertyValueDefined(nameof(CommentAllowLibrarySynchronize));

        /// <summary>
        /// Same rule for the five designator settings; library synchronisation is not part of this
        /// group.
        /// </summary>
        public bool DesignatorOtherSettingsValueDefined => IsPropertyValueDefined(nameof(DesignatorX))
                                                 && IsPropertyValueDefined(nameof(DesignatorY))
                                                 && IsPropertyValueDefined(nameof(DesignatorRotation))
                                                 && IsPropertyValueDefined(nameof(DesignatorAutoposition))
                                                 && IsPropertyValueDefined(nameof(DesignatorLocked));

        /// <summary>
        /// Only data objects reporting IsAvailable count as vault item revisions; null with no data
        /// objects.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions
        {
            get { return DataObjects?.Where(x => x.IsAvailable); }
        }

        #endregion

        /// <summary>
        /// Parameterless form required by an implemented interface; passes true to the base
        /// overload.
        /// </summary>
        public void EndUpdate()
        {
            EndUpdate(true);
        }

        /// <summary>
        /// In fileless mode the title is the symbol text instead of the base title.
        /// </summary>
        public override string Title
        {
            get { return IsFilelessMode ? Resources.SymbolText : base.Title; }
        }

        /// <summary>
        /// True when any selected object reports a sheet component linked to a vault; false with no
        /// data objects.
        /// </summary>
        public bool IsSheetComponentLinkedToVault()
        {
            return DataObjects?.Any(dataObject => dataObject.IsSheetComponentLinkedToVault()) == true;
        }

        /// <summary>
        /// Generic mode is reported unavailable for every component.
        /// </summary>
        public bool IsGenericModeAvailable()
        {
            return false;
        }

        /// <summary>
        /// Labels the comment field as name for fileless components outside a harness library,
        /// otherwise as comment, judged from the first data object.
        /// </summary>
        public string CommentName
        {
            get
            {
                if (DataObjects?.FirstOrDefault()?.IsFilelessMode == true && !IsInHarnessLibrary)
                {
                    return Resources.NameText;
                }
                return Resources.CommentText;
            }
        }

        /// <summary>
        /// Navigation is blocked in a schematic library, while placing, for primitive defaults,
        /// while dragging and in dialog mode.
        /// </summary>
        public bool CanNavigateToObject
        {
            get { return !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode; }
        }

        /// <summary>
        /// Dragging is the only one of these conditions that raises CanNavigateToObject from here.
        /// </summary>
        protected override void OnDraggingChanged()
        {
            OnPropertyChanged(nameof(CanNavigateToObject));
        }

        public ICollectionView AvailableComponentSources => availableComponent ?? (availableComponent = GetAvailableComponentSources());

        /// <summary>
        /// Lists libraries, then installed vaults or a single placeholder when none are installed,
        /// then the unknown placeholder if the current source is missing; the view groups entries
        /// by GroupName.
        /// </summary>
        private ICollectionView GetAvailableComponentSources()
        {
            var result = new List<IComponentSource>();

            result.AddRange(LibrarySource.GetLibraries());

            // Materialised once so Any and AddRange do not enumerate the vaults twice.
            var installedVaults = VaultSource.GetInstalledVaults().ToList();
            if (installedVaults.Any())
            {
                result.AddRange(installedVaults);
            }
            else
            {
                // Keeps a vault group in the list when no vault is installed.
                result.Add(new A365ExposureComponentInfo());
            }

            // Adds the cached unknown source so a component with an unlisted source still has a
            // matching entry, except when the component is in a vault.
            if (!result.Contains(GetComponentSource()) && !VaultSource.IsInVault)
            {
                result.Add(GetUnknownSource());
            }

            ICollectionView view = CollectionViewSource.GetDefaultView(result);
            // Grouping is set on the view each time a new list is built.
            view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(IComponentSource.GroupName)));
            return view;
        }

        /// <summary>
        /// Relinks every selected component to the chosen library or vault. Nothing happens for
        /// null, the same source, an empty selection, an unknown placeholder or while suppressed.
        /// The new value is kept only on success, yet SelectedSource is raised either way so the
        /// view returns to the stored source after a failure.
        /// </summary>
        public IComponentSource SelectedSource
        {
            get { return selectedSource; }
            set
            {
                // Equals decides sameness, so an equal but separate source object is ignored.
                if (!Equals(selectedSource, value) && value != null)
                {
                    // The type check is exact, so only UnknownInfo itself is refused here.
                    if (DataObjects == null || !DataObjects.Any() ||
                        value.GetType() == typeof (UnknownInfo) || supressSelectedSourceChanged)
                    {
                        return;
                    }
                    supressSelectedSourceChanged = true;
                    BeginUpdate();
                    var successChanged = false;
                    try
                    {
                        // Selection inside the library is allowed only when every object shares
                        // one design item id. Example: ids "R-10K" and "R-1K" give two distinct
                        // values, so allowSelect is false.
                        var allowSelect = DataObjects.Select(x => x.DesignItemId).Distinct().Count() == 1;
                        // The chosen source's type picks vault or library relinking.
                        if (value.SourceType == ComponentSource.Vault)
                            successChanged = ChangeComponentsLibToVault(value, allowSelect);
                        else
                            successChanged = ChangeComponentsLibToLibrary(value, allowSelect);

                        // Source is updated only on success, through its setter so dependent
                        // properties refresh.
                        if (successChanged)
                            Source = value.SourceType;
                    }
                    finally
                    {
                        EndUpdate();
                        supressSelectedSourceChanged = false;
                    }

                    // On failure the field keeps the previous source.
                    if (successChanged)
                        selectedSource = value;

                    // These three are raised whether or not the change succeeded.
                    OnPropertyChanged(nameof(SelectedSource));
                    OnPropertyChanged(nameof(IsVisibleVaultSource));
                    OnPropertyChanged(nameof(IsVisiblePartChoiceSummary));
                }
            }
        }

        /// <summary>
        /// Assumes the non-vault source is a LibraryInfo; the first data object relinks all objects
        /// to its library and table names.
        /// </summary>
        private bool ChangeComponentsLibToLibrary(IComponentSource value, bool allowSelect)
        {
            var changeLibraryInfo = (LibraryInfo)value;
            return DataObjects?.FirstOrDefault()?.ChangeComponentLibraryToLibrary(DataObjects, changeLibraryInfo.LibraryName, changeLibraryInfo.TableName, allowSelect) == true;
        }

        /// <summary>
        /// Assumes a vault source is a VaultInfo; the first data object relinks all objects to its
        /// vault GUID.
        /// </summary>
        private bool ChangeComponentsLibToVault(IComponentSource value, bool allowSelect)
        {
            VaultInfo vaultinfo = (VaultInfo)value;
            return DataObjects?.FirstOrDefault()?.ChangeComponentLibraryToVault(DataObjects, vaultinfo.Guid, allowSelect) == true;
        }

        /// <summary>
        /// Comment input passes through the special symbol converter; Designator also strips
        /// backspace characters; other properties get no post-processing.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case "Comment":
                    return SpecialSymbolConverter.Default;
                case "Designator":
                    return BackspaceRemovalValueConverter.WithSpecialSymbolConverter;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Set around preview loading; raises a change on every assignment.
        /// </summary>
        [ViewGeneratorIgnore][HiddenForMultiselection]
        public bool IsLoadindComponentDetails
        {
            get { return isLoadindComponentDetails; }
            set
            {
                isLoadindComponentDetails = value;
                OnPropertyChanged(nameof(IsLoadindComponentDetails));
            }
        }

        /// <summary>
        /// The PCB server counts as loaded when the client can find a server module with that name.
        /// </summary>
        protected bool IsPcbServerLoaded()
        {
            return DXP.GlobalVars.Client.GetServerModuleByName("PCB") != null;
        }

        /// <summary>
        /// Lets a synchronous command start the async footprint load.
        /// </summary>
        private async void LoadFootprint()
        {
            await LoadFootprintAsync();
        }

        /// <summary>
        /// Starts the PCB server if it is not loaded, then forces a fresh preview, timing the
        /// command in finally.
        /// </summary>
        public async Task LoadFootprintAsync()
        {
            var timer = StartRecordTime();
            try
            {
                // A preview cannot be produced without the PCB server, so it is started first.
                if (!IsPcbServerLoaded())
                {
                    DXP.GlobalVars.Client.StartServer("PCB");
                }
                await ReloadComponentDetailsAsync(forceLoadFootprint: true);
            }
            finally
            {
                StopRecordTime(timer, nameof(LoadComponentFootprintCommand));
            }
        }

        /// <summary>
        /// Lets ReloadFootprints start a preview reload without awaiting it.
        /// </summary>
        private async void ReloadComponentDetails(bool forceLoadFootprint = false)
        {
            await ReloadComponentDetailsAsync(forceLoadFootprint);
        }

        /// <summary>
        /// Requests a component preview and then refreshes the footprint shown; the refresh runs in
        /// finally, so a failed request still updates the panel.
        /// </summary>
        protected async Task ReloadComponentDetailsAsync(bool forceLoadFootprint = false)
        {
            ISchFootprint currentFootprint = null;
            try
            {
                // Captured before the await so the refresh uses the footprint current when the
                // reload began.
                currentFootprint = FootprintCollectionViewModel.CurrentItem;
                // No preview is requested while placing or without the PCB server; the refresh
                // still runs and handles those cases.
                if (!IsPlacing && IsPcbServerLoaded())
                {
                    
                    IsLoadindComponentDetails = true;
                    componentPreview = await libraryHelperService.GetPreviewModelForComponent(this, forceLoadFootprint);
                }
            }
            finally
            {
                // Cleared before RefreshFootprint, which otherwise returns early while loading.
                IsLoadindComponentDetails = false;
                RefreshFootprint(currentFootprint, forceLoadFootprint);
            }
        }

        /// <summary>
        /// Turns the preview result into SelectedFootprintData for the given footprint, checking
        /// placing, PCB server, preview, loading state and repeats in that order.
        /// </summary>
        private void RefreshFootprint(ISchFootprint currentFootprint, bool forceReloadCurrent = false)
        {
            // The preview area is hidden while placing and nothing else is done.
            ShowFootprint = !IsPlacing;
            if (IsPlacing)
            {
                return;
            }
            // Without the PCB server a not-loaded entry is shown and remembered, even with no
            // preview.
            if (!IsPcbServerLoaded())
            {
                SelectedFootprintData = FootprintHelper.GetPcbFootprintNotLoaded(currentFootprint);
                displayFootprintWrapper = currentFootprint;
                return;
            }

            // With no preview yet the current display is kept.
            if (componentPreview is null)
            {
                return;
            }

            // A refresh while a preview is being fetched is dropped; the fetch refreshes when it
            // ends.
            if (IsLoadindComponentDetails) return;

            // Skips work when the footprint already shown is still current, unless a reload was
            // forced. Example: clicking the same footprint twice rebuilds nothing the second time.
            if (object.Equals(displayFootprintWrapper, FootprintCollectionViewModel.CurrentItem) && !forceReloadCurrent) return;

            // A failed preview shows the footprint name and description together with the
            // preview's error message.
            if (!componentPreview.IsSuccess)
            {
                SelectedFootprintData = new PcbFootprintData
                {
                    Description = currentFootprint?.Description,
                    Name = currentFootprint?.Name,
                    ErrorMessage = componentPreview.ErrorMessage,
                    IsLoaded = componentPreview.IsLoaded
                };
            }
            else if (!componentPreview.IsLoaded)
            {
                // A successful but unloaded preview shows the not-loaded entry.
                SelectedFootprintData = FootprintHelper.GetPcbFootprintNotLoaded(currentFootprint);
            }
            else
            {
                // A loaded preview is looked up by the current footprint, passing on whether to
                // force a reload.
                SelectedFootprintData = FootprintHelper.GetFootprintByCurrentItem(pcbFootprintService, componentPreview, currentFootprint, forceReloadCurrent);
            }
            // Remembered so the repeat check above can skip the same footprint next time.
            displayFootprintWrapper = currentFootprint;
        }



        [ViewGeneratorIgnore]
        public AdditionalCommandModel[] AdditionalCommands
        {
            get { return additionalCommands; }
        }

        protected AdditionalCommandModel[] additionalCommands;

        /// <summary>
        /// While main content reloads, notifications for the five child view model properties are
        /// dropped, so bindings do not rebind to children that are in the middle of being reloaded.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            if (IsMainContentReloading && IsReloadableModels(propertyName)) return;
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// The five child view model names whose notifications are muted during a main reload.
        /// </summary>
        bool IsReloadableModels(string propertyName) =>
            propertyName == nameof(SchComponentViewModel.ParametersViewModel)
            || propertyName == nameof(SchComponentViewModel.RulesViewModel)
            || propertyName == nameof(SchComponentViewModel.ModelsViewModel)
            || propertyName == nameof(SchComponentViewModel.LinksViewModel)
            || propertyName == nameof(SchComponentViewModel.FootprintCollectionViewModel);

        /// <summary>
        /// Designator receives focus by default.
        /// </summary>
        public override string DefaultFocusedPropertyName
        {
            get { return nameof(Designator); }
        }
        private bool alternativePinNamesPreview = false;

        /// <summary>
        /// Flips the preview of alternative pin function names; the setter raises a change every
        /// time.
        /// </summary>
        private void ToggleAlternativeFunctionNames()
        {
            AlternativePinNamesPreview = !AlternativePinNamesPreview;
        }

        public bool AlternativePinNamesPreview
        {
            get { return alternativePinNamesPreview; }
            set
            {
                alternativePinNamesPreview = value;
                OnPropertyChanged(nameof(AlternativePinNamesPreview));
            }
        }

        /// <summary>
        /// Follows IsDesignReuseVisible, whose setter raises Title when it changes.
        /// </summary>
        public override string DataObjectTypeDisplayName
        {
            get { return IsDesignReuseVisible ? Resources.DesignReuse : Resources.Component; }
        }

        /// <summary>
        /// Counts the selection by enumerating it.
        /// </summary>
        public int GetDataObjectsCount() => DataObjects.Count();

        /// <summary>
        /// First throws InvalidOperationException when there are no data objects, so these three
        /// need a non-empty selection.
        /// </summary>
        public ComponentSource GetFirstComponentSource() => DataObjects.First().Source;
        public string GetFirstComponentItemGuid() => DataObjects.First().ItemGUID;
        public string GetFirstComponentVaultGuid() => DataObjects.First().VaultGUID;

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get
            {
                return typeof(SchComponentDataObject);
            }
        }

        /// <summary>
        /// Typed view of the base data object list; every item must be a SchComponentDataObject or
        /// enumeration throws.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchComponentDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchComponentDataObject>(); }
            set
            {
                // Reference comparison, so assigning the same collection instance raises nothing.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Unlike the properties below, Designator has no re-entrancy flag; it writes only when the
        /// aggregated current value differs.
        /// </summary>
        public string Designator
        {
            get { return (string)GetDataObjectPropertyValue(nameof(Designator)); }
            set
            {
                if (!Equals(Designator, value))
                {
                    SetDataObjectPropertyValue(nameof(Designator), value);
                    OnPropertyChanged(nameof(Designator));
                }
            }
        }

        /// <summary>
        /// Each property below owns a flag like this one: the setter sets it while writing, so a
        /// write that loops back into the same setter is ignored instead of recursing.
        /// </summary>
        bool supressSymbolReference;

        /// <summary>
        /// Rejects null, empty or whitespace-only values with a ValidationException, before the
        /// re-entrancy flag is set.
        /// </summary>
        private void OnSymbolReferenceChanging(string newValue)
        {
            if (String.IsNullOrWhiteSpace(newValue))
                throw new ValidationException(Resources.ValueCanNotBeEmptyText);
        }

        /// <summary>
        /// Validation runs first, so an invalid value leaves the data objects unchanged.
        /// </summary>
        public string SymbolReference
        {
            get { return GetSymbolReference(); }
            set
            {
                if (!supressSymbolReference)
                {
                    // Throws out of the setter for an invalid value, which the binding can report
                    // as a validation error.
                    OnSymbolReferenceChanging(value);
                    try
                    {
                        supressSymbolReference = true;
                        SetSymbolReference(value);
                    }
                    finally
                    {
                        supressSymbolReference = false;
                    }
                }
            }
        }

        /// <summary>
        /// Same guard pattern: the flag is cleared in finally, so an exception from the setter does
        /// not leave the property blocked.
        /// </summary>
        bool supressDesignatorVisible;
        public bool DesignatorVisible
        {
            get { return GetDesignatorVisible(); }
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

        bool supressDesignatorLocked;
        public bool DesignatorLocked
        {
            get { return GetDesignatorLocked(); }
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

        bool supressDesignatorAllowLibrarySynchronize;
        public bool DesignatorAllowLibrarySynchronize
        {
            get { return GetDesignatorAllowLibrarySynchronize(); }
            set
            {
                if (!supressDesignatorAllowLibrarySynchronize)
                {
                    try
                    {
                        supressDesignatorAllowLibrarySynchronize = true;
                        SetDesignatorAllowLibrarySynchronize(value);
                    }
                    finally
                    {
                        supressDesignatorAllowLibrarySynchronize = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only; font edits reach the data objects through ProcessWrapperPropertyChange, which
        /// the wrapper tracking set up in OnDataObjectsChanged feeds.
        /// </summary>
        public SchFontWrapper DesignatorFont
        {
            get { return GetDesignatorFont(); }
        }

        bool supressDesignatorJustification;
        public TextJustification DesignatorJustification
        {
            get { return GetDesignatorJustification(); }
            set
            {
                if (!supressDesignatorJustification)
                {
                    try
                    {
                        supressDesignatorJustification = true;
                        SetDesignatorJustification(value);
                    }
                    finally
                    {
                        supressDesignatorJustification = false;
                    }
                }
            }
        }

        bool supressComment;
        /// <summary>
        /// The attribute carries an object attribute value cast from a number, as written.
        /// </summary>
        [EditorAvailable((TObjectAttribute)106)]
        public string Comment
        {
            get { return GetComment(); }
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

        bool supressCommentVisible;
        public bool CommentVisible
        {
            get { return GetCommentVisible(); }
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

        bool supressCommentLocked;
        public bool CommentLocked
        {
            get { return GetCommentLocked(); }
            set
            {
                if (!supressCommentLocked)
                {
                    try
                    {
                        supressCommentLocked = true;
                        SetCommentLocked(value);
                    }
                    finally
                    {
                        supressCommentLocked = false;
                    }
                }
            }
        }

        bool supressCommentAllowLibrarySynchronize;
        public bool CommentAllowLibrarySynchronize
        {
            get { return GetCommentAllowLibrarySynchronize(); }
            set
            {
                if (!supressCommentAllowLibrarySynchronize)
                {
                    try
                    {
                        supressCommentAllowLibrarySynchronize = true;
                        SetCommentAllowLibrarySynchronize(value);
                    }
                    finally
                    {
                        supressCommentAllowLibrarySynchronize = false;
                    }
                }
            }
        }

        public SchFontWrapper CommentFont
        {
            get { return GetCommentFont(); }
        }

        bool supressPartID;
        public SchComponentPartWrapper PartID
        {
            get { return GetPartID(); }
            set
            {
                if (!supressPartID)
                {
                    try
                    {
                        supressPartID = true;
                        SetPartID(value);
                    }
                    finally
                    {
                        supressPartID = false;
                    }
                }
            }
        }

        bool supressPartIdLocked;
        public bool PartIdLocked
        {
            get { return GetPartIdLocked(); }
            set
            {
                if (!supressPartIdLocked)
                {
                    try
                    {
                        supressPartIdLocked = true;
                        SetPartIdLocked(value);
                    }
                    finally
                    {
                        supressPartIdLocked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Part count is written to every selected data object like the other properties.
        /// </summary>
        bool supressPartCount;
        public int PartCount
        {
            get { return GetPartCount(); }
            set
            {
                if (!supressPartCount)
                {
                    try
                    {
                        supressPartCount = true;
                        SetPartCount(value);
                    }
                    finally
                    {
                        supressPartCount = false;
                    }
                }
            }
        }

        bool supressDescription;
        [EditorAvailable((TObjectAttribute)42)]
        public string Description
        {
            get { return GetDescription(); }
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

        bool supressComponentKind;
        /// <summary>
        /// Shown as "Type"; the dictionary below supplies the display text for each kind.
        /// </summary>
        [DisplayName("Type")]
        public TComponentKind ComponentKind
        {
            get { return GetComponentKind(); }
            set
            {
                if (!supressComponentKind)
                {
                    try
                    {
                        supressComponentKind = true;
                        SetComponentKind(value);
                    }
                    finally
                    {
                        supressComponentKind = false;
                    }
                }
            }
        }

        /// <summary>
        /// Seven kinds with their display texts, read through ComponentKinds; kinds missing here
        /// have no text in that map.
        /// </summary>
        private static readonly Dictionary<TComponentKind, string> componentKinds = new Dictionary<TComponentKind, string>
        {
                {TComponentKind.eKindStandard,          Resources.ComponentKindStandardText},
                {TComponentKind.eKindMechanical,        Resources.ComponentKindMechanicalText},
                {TComponentKind.eKindGraphic,           Resources.ComponentKindGraphicalText},
                {TComponentKind.eKindNetTie,            Resources.ComponentKindNetTieBOMText},
                {TComponentKind.eKindNetTieNoBOM,       Resources.ComponentKindNetTieNoBOMText},
                {TComponentKind.eKindStandardNoBOM,     Resources.ComponentKindStandardNoBOMText},
                {TComponentKind.eKindJumper,            Resources.ComponentKindJumperText},
        };

        bool supressMode;
        public SchComponentModeWrapper Mode
        {
            get { return GetMode(); }
            set
            {
                if (!supressMode)
                {
                    try
                    {
                        supressMode = true;
                        SetMode(value);
                    }
                    finally
                    {
                        supressMode = false;
                    }
                }
            }
        }

        bool supressOverideColors;
        /// <summary>
        /// Display names label the property in the panel and differ from the property names, here
        /// and on the colour properties below.
        /// </summary>
        [DisplayName("Local Color")]
        public bool OverideColors
        {
            get { return GetOverideColors(); }
            set
            {
                if (!supressOverideColors)
                {
                    try
                    {
                        supressOverideColors = true;
                        SetOverideColors(value);
                    }
                    finally
                    {
                        supressOverideColors = false;
                    }
                }
            }
        }

        bool supressColor;
        /// <summary>
        /// Colour values are passed through as unsigned integers without conversion.
        /// </summary>
        [DisplayName("Fills")]
        public uint Color
        {
            get { return GetColor(); }
            set
            {
                if (!supressColor)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }
        }

        bool supressAreaColor;
        [DisplayName("Lines")]
        public uint AreaColor
        {
            get { return GetAreaColor(); }
            set
            {
                if (!supressAreaColor)
                {
                    try
                    {
                        supressAreaColor = true;
                        SetAreaColor(value);
                    }
                    finally
                    {
                        supressAreaColor = false;
                    }
                }
            }
        }

        bool supressPinColor;
        [DisplayName("Pins")]
        public uint PinColor
        {
            get { return GetPinColor(); }
            set
            {
                if (!supressPinColor)
                {
                    try
                    {
                        supressPinColor = true;
                        SetPinColor(value);
                    }
                    finally
                    {
                        supressPinColor = false;
                    }
                }
            }
        }

        bool supressRotation;
        public TRotationBy90 Rotation
        {
            get { return GetRotation(); }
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

        bool supressX;
        /// <summary>
        /// Shown through the schematic length converter and hidden while placing, as is Y.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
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

        bool supressY;
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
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

        bool supressLocked;
        public bool Locked
        {
            get { return GetLocked(); }
            set
            {
                if (!supressLocked)
                {
                    try
                    {
                        supressLocked = true;
                        SetLocked(value);
                    }
                    finally
                    {
                        supressLocked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Guard for IsMirrored, whose setter also runs OnIsMirroredChanged after the write.
        /// </summary>
        bool supressIsMirrored;

        /// <summary>
        /// For each selected object: move it to its own coordinates, mirror it about its own
        /// location, then restore the mirrored flag read before the move. The calls sit inside
        /// BeginUpdate and EndUpdate so they are grouped into one update.
        /// </summary>
        private void OnIsMirroredChanged()
        {
            BeginUpdate();
            DataObjects.ForEach((SchComponentDataObject obj) =>
            {
                // Read first, because the move and mirror calls below may change the flag.
                bool stateBeforeMoving = obj.IsMirrored;

                // Moves the object to the coordinates it already has before mirroring.
                obj.MoveToXY(obj.X, obj.Y);
                obj.Mirror(new TLocation
                {
                    X = obj.X,
                    Y = obj.Y
                });

                // Puts back the mirrored state seen before the move and mirror.
                obj.IsMirrored = stateBeforeMoving;
            });
            EndUpdate();
        }

        /// <summary>
        /// After writing the flag, OnIsMirroredChanged runs outside the try block, once the guard
        /// flag is cleared.
        /// </summary>
        public bool IsMirrored
        {
            get { return GetIsMirrored(); }
            set
            {
                if (!supressIsMirrored)
                {
                    try
                    {
                        supressIsMirrored = true;
                        SetIsMirrored(value);
                    }
                    finally
                    {
                        supressIsMirrored = false;
                    }

                    // Runs only when this setter was not re-entered, like the write above.
                    OnIsMirroredChanged();
                }
            }
        }

        /// <summary>
        /// Read-only values taken from the data objects, null with no data objects.
        /// </summary>
        public string LibraryIdentifier
        {
            get { return GetLibraryIdentifier(); }
        }

        public string LibraryPath
        {
            get { return GetLibraryPath(); }
        }


        /// <summary>
        /// ChooseFromLibrary raises this property after relinking so the shown id follows the new
        /// library item.
        /// </summary>
        bool supressDesignItemId;
        [DisplayName("Design Item ID")]
        public string DesignItemId
        {
            get { return GetDesignItemId(); }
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

        bool supressSourceLibraryName;
        [DisplayName("Library Name")]
        public string SourceLibraryName
        {
            get { return GetSourceLibraryName(); }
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

        bool supressUseLibraryName;
        [DisplayName("UseLibraryName")]
        public bool UseLibraryName
        {
            get { return GetUseLibraryName(); }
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

        bool supressDatabaseTableName;
        [DisplayName("Table Name")]
        public string DatabaseTableName
        {
            get { return GetDatabaseTableName(); }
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

        bool supressUseDBTableName;

        [DisplayName("UseDBTableName")]
        public bool UseDBTableName
        {
            get { return GetUseDBTableName(); }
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

        bool supressVaultGUID;
        /// <summary>
        /// GetComponentSource uses this value: an empty VaultGUID outside a vault selects library
        /// info.
        /// </summary>
        public string VaultGUID
        {
            get { return GetVaultGUID(); }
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

        bool supressRevisionGUID;
        public string RevisionGUID
        {
            get { return GetRevisionGUID(); }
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

        bool supressItemGUID;
        public string ItemGUID
        {
            get { return GetItemGUID(); }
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

        bool supressPinsMoveable;
        public bool PinsMoveable
        {
            get { return GetPinsMoveable(); }
            set
            {
                if (!supressPinsMoveable)
                {
                    try
                    {
                        supressPinsMoveable = true;
                        SetPinsMoveable(value);
                    }
                    finally
                    {
                        supressPinsMoveable = false;
                    }
                }
            }
        }

        bool supressShowHiddenPins;
        [DisplayName("Show All Pins")]
        public bool ShowHiddenPins
        {
            get { return GetShowHiddenPins(); }
            set
            {
                if (!supressShowHiddenPins)
                {
                    try
                    {
                        supressShowHiddenPins = true;
                        SetShowHiddenPins(value);
                    }
                    finally
                    {
                        supressShowHiddenPins = false;
                    }
                }
            }
        }

        bool supressCommentX;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> CommentX
        {
            get { return GetCommentX(); }
            set
            {
                if (!supressCommentX)
                {
                    try
                    {
                        supressCommentX = true;
                        SetCommentX(value);
                    }
                    finally
                    {
                        supressCommentX = false;
                    }
                }
            }
        }

        bool supressCommentY;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> CommentY
        {
            get { return GetCommentY(); }
            set
            {
                if (!supressCommentY)
                {
                    try
                    {
                        supressCommentY = true;
                        SetCommentY(value);
                    }
                    finally
                    {
                        supressCommentY = false;
                    }
                }
            }
        }

        bool supressCommentAutoposition;
        public bool CommentAutoposition
        {
            get { return GetCommentAutoposition(); }
            set
            {
                if (!supressCommentAutoposition)
                {
                    try
                    {
                        supressCommentAutoposition = true;
                        SetCommentAutoposition(value);
                    }
                    finally
                    {
                        supressCommentAutoposition = false;
                    }
                }
            }
        }

        bool supressCommentRotation;
        public TRotationBy90 CommentRotation
        {
            get { return GetCommentRotation(); }
            set
            {
                if (!supressCommentRotation)
                {
                    try
                    {
                        supressCommentRotation = true;
                        SetCommentRotation(value);
                    }
                    finally
                    {
                        supressCommentRotation = false;
                    }
                }
            }
        }

        bool supressDesignatorX;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> DesignatorX
        {
            get { return GetDesignatorX(); }
            set
            {
                if (!supressDesignatorX)
                {
                    try
                    {
                        supressDesignatorX = true;
                        SetDesignatorX(value);
                    }
                    finally
                    {
                        supressDesignatorX = false;
                    }
                }
            }
        }

        bool supressDesignatorY;
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> DesignatorY
        {
            get { return GetDesignatorY(); }
            set
            {
                if (!supressDesignatorY)
                {
                    try
                    {
                        supressDesignatorY = true;
                        SetDesignatorY(value);
                    }
                    finally
                    {
                        supressDesignatorY = false;
                    }
                }
            }
        }

        bool supressDesignatorAutoposition;
        public bool DesignatorAutoposition
        {
            get { return GetDesignatorAutoposition(); }
            set
            {
                if (!supressDesignatorAutoposition)
                {
                    try
                    {
                        supressDesignatorAutoposition = true;
                        SetDesignatorAutoposition(value);
                    }
                    finally
                    {
                        supressDesignatorAutoposition = false;
                    }
                }
            }
        }

        bool supressDesignatorRotation;
        public TRotationBy90 DesignatorRotation
        {
            get { return GetDesignatorRotation(); }
            set
            {
                if (!supressDesignatorRotation)
                {
                    try
                    {
                        supressDesignatorRotation = true;
                        SetDesignatorRotation(value);
                    }
                    finally
                    {
                        supressDesignatorRotation = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only; fileless mode changes the title, the comment label, the value column and
        /// supply chain visibility.
        /// </summary>
        public bool IsFilelessMode
        {
            get { return GetIsFilelessMode(); }
        }

        bool supressIsLinkedToReusableBlock;
        public bool IsLinkedToReusableBlock
        {
            get { return GetIsLinkedToReusableBlock(); }
            set
            {
                if (!supressIsLinkedToReusableBlock)
                {
                    try
                    {
                        supressIsLinkedToReusableBlock = true;
                        SetIsLinkedToReusableBlock(value);
                    }
                    finally
                    {
                        supressIsLinkedToReusableBlock = false;
                    }
                }
            }
        }

        bool supressShowReuseBlockName;
        public bool ShowReuseBlockName
        {
            get { return GetShowReuseBlockName(); }
            set
            {
                if (!supressShowReuseBlockName)
                {
                    try
                    {
                        supressShowReuseBlockName = true;
                        SetShowReuseBlockName(value);
                    }
                    finally
                    {
                        supressShowReuseBlockName = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read once in the constructor for the reusable block view model and otherwise read on
        /// demand.
        /// </summary>
        public bool IsReuseBlockNameAvailable
        {
            get { return GetIsReuseBlockNameAvailable(); }
        }

        bool supressUniqueId;
        [DisplayName("Unique Id")]
        public string UniqueId
        {
            get { return GetUniqueId(); }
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
        /// The getters below all return null or the type's default when no data objects are
        /// assigned, and otherwise unbox the value read by name; each setter writes by name and
        /// then raises its property.
        /// </summary>
        private string GetSymbolReference() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(SymbolReference));
        private void SetSymbolReference(string newValue)
        {
            SetDataObjectPropertyValue(nameof(SymbolReference), newValue);
            OnPropertyChanged(nameof(SymbolReference));
        }
        private bool GetDesignatorVisible() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(DesignatorVisible));
        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorVisible), newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }
        private bool GetDesignatorLocked() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(DesignatorLocked));
        private void SetDesignatorLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorLocked), newValue);
            OnPropertyChanged(nameof(DesignatorLocked));
        }
        private bool GetDesignatorAllowLibrarySynchronize() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(DesignatorAllowLibrarySynchronize));
        private void SetDesignatorAllowLibrarySynchronize(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorAllowLibrarySynchronize), newValue);
            OnPropertyChanged(nameof(DesignatorAllowLibrarySynchronize));
        }
        private SchFontWrapper GetDesignatorFont() => (DataObjectsInternal == null) ? null : (SchFontWrapper)GetDataObjectPropertyValue(nameof(DesignatorFont));
        private TextJustification GetDesignatorJustification() => (DataObjectsInternal == null) ? default : (TextJustification)GetDataObjectPropertyValue(nameof(DesignatorJustification));
        private void SetDesignatorJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorJustification), newValue);
            OnPropertyChanged(nameof(DesignatorJustification));
        }
        private string GetComment() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(Comment));
        private void SetComment(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Comment), newValue);
            OnPropertyChanged(nameof(Comment));
        }
        private bool GetCommentVisible() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(CommentVisible));
        private void SetCommentVisible(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentVisible), newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }
        private bool GetCommentLocked() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(CommentLocked));
        private void SetCommentLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentLocked), newValue);
            OnPropertyChanged(nameof(CommentLocked));
        }
        private bool GetCommentAllowLibrarySynchronize() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(CommentAllowLibrarySynchronize));
        private void SetCommentAllowLibrarySynchronize(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentAllowLibrarySynchronize), newValue);
            OnPropertyChanged(nameof(CommentAllowLibrarySynchronize));
        }
        private SchFontWrapper GetCommentFont() => (DataObjectsInternal == null) ? null : (SchFontWrapper)GetDataObjectPropertyValue(nameof(CommentFont));
        private SchComponentPartWrapper GetPartID() => (DataObjectsInternal == null) ? null : (SchComponentPartWrapper)GetDataObjectPropertyValue(nameof(PartID));
        private void SetPartID(SchComponentPartWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(PartID), newValue);
            OnPropertyChanged(nameof(PartID));
        }
        private bool GetPartIdLocked() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(PartIdLocked));
        private void SetPartIdLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(PartIdLocked), newValue);
            OnPropertyChanged(nameof(PartIdLocked));
        }
        private int GetPartCount() => (DataObjectsInternal == null) ? default : (int)GetDataObjectPropertyValue(nameof(PartCount));
        private void SetPartCount(int newValue)
        {
            SetDataObjectPropertyValue(nameof(PartCount), newValue);
            OnPropertyChanged(nameof(PartCount));
        }
        private string GetDescription() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(Description));
        private void SetDescription(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Description), newValue);
            OnPropertyChanged(nameof(Description));
        }
        private TComponentKind GetComponentKind() => (DataObjectsInternal == null) ? default : (TComponentKind)GetDataObjectPropertyValue(nameof(ComponentKind));
        private void SetComponentKind(TComponentKind newValue)
        {
            SetDataObjectPropertyValue(nameof(ComponentKind), newValue);
            OnPropertyChanged(nameof(ComponentKind));
        }
        private SchComponentModeWrapper GetMode() => (DataObjectsInternal == null) ? null : (SchComponentModeWrapper)GetDataObjectPropertyValue(nameof(Mode));
        private void SetMode(SchComponentModeWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(Mode), newValue);
            OnPropertyChanged(nameof(Mode));
        }
        private bool GetOverideColors() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(OverideColors));
        private void SetOverideColors(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(OverideColors), newValue);
            OnPropertyChanged(nameof(OverideColors));
        }
        private uint GetColor() => (DataObjectsInternal == null) ? default : (uint)GetDataObjectPropertyValue(nameof(Color));
        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(Color), newValue);
            OnPropertyChanged(nameof(Color));
        }
        private uint GetAreaColor() => (DataObjectsInternal == null) ? default : (uint)GetDataObjectPropertyValue(nameof(AreaColor));
        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(AreaColor), newValue);
            OnPropertyChanged(nameof(AreaColor));
        }
        private uint GetPinColor() => (DataObjectsInternal == null) ? default : (uint)GetDataObjectPropertyValue(nameof(PinColor));
        private void SetPinColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(PinColor), newValue);
            OnPropertyChanged(nameof(PinColor));
        }
        private TRotationBy90 GetRotation() => (DataObjectsInternal == null) ? default : (TRotationBy90)GetDataObjectPropertyValue(nameof(Rotation));
        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }
        /// <summary>
        /// The stored value is unboxed as int first and then converted to
        /// SmartNumericValue&lt;int&gt;, so the data object must hold an int; the setter passes the
        /// SmartNumericValue on unchanged.
        /// </summary>
        private SmartNumericValue<int> GetX() => (DataObjectsInternal == null) ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }
        private SmartNumericValue<int> GetY() => (DataObjectsInternal == null) ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }
        private bool GetLocked() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(Locked));
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }
        private bool GetIsMirrored() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(IsMirrored));
        private void SetIsMirrored(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsMirrored), newValue);
            OnPropertyChanged(nameof(IsMirrored));
        }
        private string GetLibraryIdentifier() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(LibraryIdentifier));
        private string GetLibraryPath() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(LibraryPath));
        private string GetDesignItemId() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(DesignItemId));
        private void SetDesignItemId(string newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignItemId), newValue);
            OnPropertyChanged(nameof(DesignItemId));
        }
        private string GetSourceLibraryName() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(SourceLibraryName));
        private void SetSourceLibraryName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(SourceLibraryName), newValue);
            OnPropertyChanged(nameof(SourceLibraryName));
        }
        private bool GetUseLibraryName() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(UseLibraryName));
        private void SetUseLibraryName(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(UseLibraryName), newValue);
            OnPropertyChanged(nameof(UseLibraryName));
        }
        private string GetDatabaseTableName() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(DatabaseTableName));
        private void SetDatabaseTableName(string newValue)
        {
            SetDataObjectPropertyValue(nameof(DatabaseTableName), newValue);
            OnPropertyChanged(nameof(DatabaseTableName));
        }
        private bool GetUseDBTableName() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(UseDBTableName));
        private void SetUseDBTableName(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(UseDBTableName), newValue);
            OnPropertyChanged(nameof(UseDBTableName));
        }
        private string GetVaultGUID() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(VaultGUID));
        private void SetVaultGUID(string newValue)
        {
            SetDataObjectPropertyValue(nameof(VaultGUID), newValue);
            OnPropertyChanged(nameof(VaultGUID));
        }
        private string GetRevisionGUID() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(RevisionGUID));
        private void SetRevisionGUID(string newValue)
        {
            SetDataObjectPropertyValue(nameof(RevisionGUID), newValue);
            OnPropertyChanged(nameof(RevisionGUID));
        }
        private string GetItemGUID() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(ItemGUID));
        private void SetItemGUID(string newValue)
        {
            SetDataObjectPropertyValue(nameof(ItemGUID), newValue);
            OnPropertyChanged(nameof(ItemGUID));
        }
        private bool GetPinsMoveable() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(PinsMoveable));
        private void SetPinsMoveable(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(PinsMoveable), newValue);
            OnPropertyChanged(nameof(PinsMoveable));
        }
        private bool GetShowHiddenPins() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(ShowHiddenPins));
        private void SetShowHiddenPins(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowHiddenPins), newValue);
            OnPropertyChanged(nameof(ShowHiddenPins));
        }
        private SmartNumericValue<int> GetCommentX() => (DataObjectsInternal == null) ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(CommentX));
        private void SetCommentX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentX), newValue);
            OnPropertyChanged(nameof(CommentX));
        }
        private SmartNumericValue<int> GetCommentY() => (DataObjectsInternal == null) ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(CommentY));
        private void SetCommentY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentY), newValue);
            OnPropertyChanged(nameof(CommentY));
        }
        private bool GetCommentAutoposition() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(CommentAutoposition));
        private void SetCommentAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentAutoposition), newValue);
            OnPropertyChanged(nameof(CommentAutoposition));
        }
        private TRotationBy90 GetCommentRotation() => (DataObjectsInternal == null) ? default : (TRotationBy90)GetDataObjectPropertyValue(nameof(CommentRotation));
        private void SetCommentRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(CommentRotation), newValue);
            OnPropertyChanged(nameof(CommentRotation));
        }
        private SmartNumericValue<int> GetDesignatorX() => (DataObjectsInternal == null) ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(DesignatorX));
        private void SetDesignatorX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorX), newValue);
            OnPropertyChanged(nameof(DesignatorX));
        }
        private SmartNumericValue<int> GetDesignatorY() => (DataObjectsInternal == null) ? null : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(DesignatorY));
        private void SetDesignatorY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorY), newValue);
            OnPropertyChanged(nameof(DesignatorY));
        }
        private bool GetDesignatorAutoposition() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(DesignatorAutoposition));
        private void SetDesignatorAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorAutoposition), newValue);
            OnPropertyChanged(nameof(DesignatorAutoposition));
        }
        private TRotationBy90 GetDesignatorRotation() => (DataObjectsInternal == null) ? default : (TRotationBy90)GetDataObjectPropertyValue(nameof(DesignatorRotation));
        private void SetDesignatorRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue(nameof(DesignatorRotation), newValue);
            OnPropertyChanged(nameof(DesignatorRotation));
        }
        private bool GetIsFilelessMode() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(IsFilelessMode));
        private bool GetIsLinkedToReusableBlock() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(IsLinkedToReusableBlock));
        private void SetIsLinkedToReusableBlock(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsLinkedToReusableBlock), newValue);
            OnPropertyChanged(nameof(IsLinkedToReusableBlock));
        }
        private bool GetShowReuseBlockName() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(ShowReuseBlockName));
        private void SetShowReuseBlockName(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowReuseBlockName), newValue);
            OnPropertyChanged(nameof(ShowReuseBlockName));
        }
        private bool GetIsReuseBlockNameAvailable() => (DataObjectsInternal == null) ? default : (bool)GetDataObjectPropertyValue(nameof(IsReuseBlockNameAvailable));
        private string GetUniqueId() => (DataObjectsInternal == null) ? null : (string)GetDataObjectPropertyValue(nameof(UniqueId));
        private void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue(nameof(UniqueId), newValue);
            OnPropertyChanged(nameof(UniqueId));
        }

        /// <summary>
        /// One provider shared by every pin presenter this view model creates, so styles are looked
        /// up once per view model.
        /// </summary>
        private readonly StyleDataProvider styleDataProvider = new StyleDataProvider();

        /// <summary>
        /// Looks up the four alternative pin function styles in the resource dictionary on first
        /// use and caches them. A missing key or a non-Style entry yields null, which is not
        /// cached, so the lookup is retried on the next read.
        /// </summary>
        class StyleDataProvider :
            global::InteractiveProperties.Providers.SCH.Views.ViewModels.ISchStyleDataProvider
        {
            private System.Windows.Style highlightedAlternativePinFunctionCurrentSubPartRunStyle;
            private System.Windows.Style highlightedAlternativePinFunctionRunStyle = null;
            private System.Windows.Style normalAlternativePinFunctionCurrentSubPartRunStyle = null;
            private System.Windows.Style normalAlternativePinFunctionRunStyle = null;

            /// <summary>
            /// The other three properties follow the same lazy lookup, each with its own resource
            /// key.
            /// </summary>
            public System.Windows.Style HighlightedAlternativePinFunctionCurrentSubPartRunStyle =>
                highlightedAlternativePinFunctionCurrentSubPartRunStyle ??
                (highlightedAlternativePinFunctionCurrentSubPartRunStyle =
                    global::InteractiveProperties.Providers.SCH.Views.SchPropertyResourceProvider.ResourceDictionary[
                        "HighlightedAlternativePinFunctionCurrentSubPartRunStyle"] as System.Windows.Style);

            public System.Windows.Style HighlightedAlternativePinFunctionRunStyle =>
                highlightedAlternativePinFunctionRunStyle ??
                (highlightedAlternativePinFunctionRunStyle =
                    global::InteractiveProperties.Providers.SCH.Views.SchPropertyResourceProvider.ResourceDictionary[
                        "HighlightedAlternativePinFunctionRunStyle"] as System.Windows.Style);

            public System.Windows.Style NormalAlternativePinFunctionCurrentSubPartRunStyle =>
                normalAlternativePinFunctionCurrentSubPartRunStyle ??
                (normalAlternativePinFunctionCurrentSubPartRunStyle =
                    global::InteractiveProperties.Providers.SCH.Views.SchPropertyResourceProvider.ResourceDictionary[
                        "NormalAlternativePinFunctionCurrentSubPartRunStyle"] as System.Windows.Style);

            public System.Windows.Style NormalAlternativePinFunctionRunStyle =>
                normalAlternativePinFunctionRunStyle ??
                (normalAlternativePinFunctionRunStyle =
                    global::InteractiveProperties.Providers.SCH.Views.SchPropertyResourceProvider.ResourceDictionary[
                        "NormalAlternativePinFunctionRunStyle"] as System.Windows.Style);
        }

    }
}
