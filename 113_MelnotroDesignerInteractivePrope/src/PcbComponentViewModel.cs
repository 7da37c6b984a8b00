/*
 * Runs the properties-panel view of selected PCB components beyond the plain field accessors. It
 * owns a vault-source panel, a reusable-block panel and a parameter collection view model, builds
 * summary captions for the designator and comment font and position settings, and runs the
 * footprint and navigation commands. OnReload is the central sequence: it resets the design-reuse
 * view, cancels a reusable-block load still running, and clears and reloads parameters. It then
 * awaits the reusable-block load and the vault load in that order before reloading parameters a
 * second time. While a component is being placed, the class's own PropertyChanged handler
 * re-raises the summary captions when one of their inputs changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Input;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Implementation.ReusableBlockInfos;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Common.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.DataObjects;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Models;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.ViewModels;
using Melnotro.Edp.Interfaces.DataHelpers;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    [WarmUp]
    public partial class PcbComponentViewModel : PcbPrimitiveViewModel, IVaultSource, IComponentVaultItem, INavigableViewModel, IReuseBlockSource, ITextViewModel
    {
        /// <summary>
        /// Formats the inverted-text border length in the two font summary captions, according to
        /// the panel's MeasurementSystem.
        /// </summary>
        private readonly DataModel.ValueConverters.LengthValueConverter lengthConverter = new();
        private readonly INavigationPcbService navigationPcbService;
        private readonly IViewRepresentationService viewRepresentationService;
        private readonly PcbComponentParametersCollectionViewModel parametersViewModel;
        /// <summary>
        /// This token is passed to the reusable-block load in OnReload. A reload that starts while
        /// that load is still marked loading cancels this token and replaces it, so the earlier
        /// load holds a cancelled token and the new load gets a fresh one.
        /// </summary>
        private CancellationTokenSource reusableBlockCancelTokenSource = new CancellationTokenSource();

        /// <summary>
        /// The parameters view model, the vault source and the reusable block source all receive
        /// this instance. Subscribing to its own PropertyChanged here is what lets
        /// HandlePropertyChanged refresh the summary captions while placing.
        /// </summary>
        public PcbComponentViewModel(INavigationPcbService navigationPcbService, IViewRepresentationService viewRepresentationService, IColorService colorService, IVaultHelperService vaultHelperService, IAnalyticsService analyticsService) : base(navigationPcbService)
        {
            this.navigationPcbService = navigationPcbService;
            this.viewRepresentationService = viewRepresentationService;
            parametersViewModel = new ViewModels.Collections.PcbComponentParametersCollectionViewModel(this, analyticsService);
            PropertyChanged += HandlePropertyChanged;
            // The vault panel is created with its Choose and Update actions hidden. The
            // reusable-block panel is created with name placement turned off.
            VaultSource = new VaultSourceViewModel(this, "CB09A478-E317-11DF-B822-12313F0024A2", colorService, vaultHelperService) { ShowChoose = false, ShowUpdate = false };
            ReusableBlockSource = new ReusableBlockViewModel(this, colorService, vaultHelperService) { CanPlaceName = false };

            // OnVaultSourceLoaded re-raises the properties that read VaultSource state once the
            // vault source reports Loaded.
            VaultSource.Loaded += OnVaultSourceLoaded;
        }

        /// <summary>
        /// FootprintDesignItemID, SourceLibraryName and DefinedValue branch on IsVisibleVaultSource
        /// and read VaultSource. DesignItemID is re-raised alongside them.
        /// </summary>
        private void OnVaultSourceLoaded(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(DesignItemID));
            OnPropertyChanged(nameof(FootprintDesignItemID));
            OnPropertyChanged(nameof(SourceLibraryName));
            OnPropertyChanged(nameof(DefinedValue));
        }

        /// <summary>
        /// Shared by DesignatorTextKind and CommentTextKind in GetPropertyPossibleValues. The
        /// drop-down offers exactly these two kinds, TrueType first.
        /// </summary>
        private static readonly object[] CommentTextKindPossibleValues = { RT_PCB.TTextKind.eTTextKind_TrueType, RT_PCB.TTextKind.eTTextKind_Stroke };

        /// <summary>
        /// Only the first selected data object is asked to resolve the nested object. It reports
        /// which property to focus and, through out parameters, whether to hide the focus rectangle
        /// and what to expand.
        /// </summary>
        public override void FocusNestedObject(object nestedObject)
        {
            string propertyName = null;
            bool hideFocusRect = false;
            object expandedPath = null;
            // The comparison with true folds the null cases, no data objects or an empty
            // selection, into "not handled", so nothing changes then.
            if (DataObjects?.FirstOrDefault()?.GetNestedObjectForFocus(nestedObject, out propertyName, out hideFocusRect, out expandedPath) == true) 
            {
                if (propertyName != null)
                {
                    // A match without a property name leaves the current focus unchanged. The
                    // design-reuse view is still hidden in that case.
                    FocusedPropertyName = propertyName;
                }
                IsDesignReuseVisible = false;
            }
        }

        #region Vault source

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public VaultSourceViewModel VaultSource { get; }

        #endregion // Vault source

        #region ReusableBlock

        [ViewGeneratorIgnore]
        [HiddenForMultiselection]
        public ReusableBlockViewModel ReusableBlockSource { get; }

        #endregion //Reusable Blocks
        
        #region Text for substitute fonts

        public bool DesignatorTrueTypeSettingsFont { get; set; }
        public bool DesignatorStrokeSettingsFont { get; set; }
        public bool CommentTrueTypeSettingsFont { get; set; }
        public bool CommentStrokeSettingsFont { get; set; }

        #endregion //Text for substitute fonts

        #region Properties and Methods

        /// <summary>
        /// This is an alias of SourceLibReference. It is re-raised when the vault source reports
        /// Loaded.
        /// </summary>
        public string DesignItemID => SourceLibReference;

        /// <summary>
        /// This is empty outside the vault and the vault source's revision identifier inside it.
        /// </summary>
        public string FootprintDesignItemID
        {
            get
            {
                if (!IsVisibleVaultSource)
                {
                    return string.Empty;
                }
                return VaultSource.RevisionHrid;
            }
        }

        /// <summary>
        /// Outside the vault this falls back to the source component library name. Inside it, the
        /// vault source's identifier is used.
        /// </summary>
        public string SourceLibraryName
        {
            get
            {
                if (!IsVisibleVaultSource)
                {
                    return SourceComponentLibrary;
                }
                return VaultSource.VaultHrid;
            }
        }

        /// <summary>
        /// This is true whenever the component is not in the vault. Inside the vault it reflects
        /// whether the vault source has a defined revision.
        /// </summary>
        public bool DefinedValue => !IsVisibleVaultSource || VaultSource.DefinedRevision;

        /// <summary>
        /// For create report
        /// </summary>
        [HiddenForMultiselection]
        public bool PcbFootprint { get; set; } = false;

        /// <summary>
        /// A new list is built on every call, so a caller that modifies it affects nothing else.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(UniqueIdBehavior), typeof(LocationBehavior), typeof(PcbComponentBehavior), typeof(ComponentVaultBehavior) };
        }

        /// <summary>
        /// Supplies drop-down choices. The component layer passes true to GetLayers and the
        /// designator and comment layers pass false, while both text kinds share the two-value
        /// array. Any other property goes to the base.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case nameof(PcbComponentDataObject.Layer):
                    return GetLayers(true);
                case nameof(PcbComponentDataObject.DesignatorLayer):
                case nameof(PcbComponentDataObject.CommentLayer):
                    return GetLayers(false);
                case nameof(PcbComponentDataObject.DesignatorTextKind):
                case nameof(PcbComponentDataObject.CommentTextKind):
                    return CommentTextKindPossibleValues;
            }
            return base.GetPropertyPossibleValues(prop);
        }

        /// <summary>
        /// A missing designator or comment layer reads as a new "No Layer" wrapper. Layer itself,
        /// and every other property, takes the base empty selection.
        /// </summary>
        protected override object GetEmptySelectionForExternalListProperty(string propertyName)
        {
            if (propertyName == nameof(PcbComponentDataObject.DesignatorLayer) || propertyName == nameof(PcbComponentDataObject.CommentLayer))
            {
                return new PcbLayerWrapper("No Layer");
            }
            return base.GetEmptySelectionForExternalListProperty(propertyName);
        }

        #endregion //Properties and Methods

        #region Design Reuse & Names Navigation

        private ICommand navigateToDesignReuseCommand;

        /// <summary>
        /// The command is created on first access and reused afterwards. It is disabled when the
        /// panel is in Placement display mode.
        /// </summary>
        public ICommand NavigateToDesignReuseCommand => navigateToDesignReuseCommand ??
                                                        (navigateToDesignReuseCommand = new SimpleCommand(NavigateToDesignReuse, CanNavigateToDesignReuse));

        private ICommand navigateToReuseSourceCommand;

        /// <summary>
        /// Created on first access, with no can-execute test.
        /// </summary>
        public ICommand NavigateToReuseSourceCommand => navigateToReuseSourceCommand ??
                                                        (navigateToReuseSourceCommand = new SimpleCommand(NavigateToReuseSource));

        /// <summary>
        /// The title also changes with IsDesignReuseVisible, whose setter re-raises Title.
        /// </summary>
        public string ReuseBlockSourceType => Title;

        /// <summary>
        /// The reuse-block source is identified by the component's designator text.
        /// </summary>
        public string ReuseBlockSource => DesignatorText;

        /// <summary>
        /// Leaves the design-reuse view, then lets UpdateDependentProperties refresh what depends
        /// on IsDesignReuseVisible.
        /// </summary>
        private void NavigateToReuseSource()
        {
            IsDesignReuseVisible = false;
            UpdateDependentProperties(nameof(IsDesignReuseVisible));
        }

        private bool CanNavigateToDesignReuse()
        {
            return DisplayMode != PropertiesPanelDisplayMode.Placement;
        }
        /// <summary>
        /// Enters the design-reuse view. DataObjectTypeDisplayName switches to the design-reuse
        /// caption through the flag.
        /// </summary>
        private void NavigateToDesignReuse()
        {
            IsDesignReuseVisible = true;
            UpdateDependentProperties(nameof(IsDesignReuseVisible));
        }

        /// <summary>
        /// Builds the wrapper for a raw layer object by finding the same layer in the first
        /// object's layer list and copying its name and colour.
        /// </summary>
        protected override PcbLayerWrapper GetPcbLayerWrapper(object externalObject)
        {
            // Matches with Equals between each listed wrapper's WrappedObject and the raw layer,
            // taking the first match.
            PcbLayerWrapper innerLayer = GetLayers().Cast<PcbLayerWrapper>().FirstOrDefault(l => Equals(l.WrappedObject, externalObject));
            var board = DataObjects?.FirstOrDefault()?.GetBoard();
            bool isRouteToolPathLayer = false;
            if (board != null)
            {
                // Route-tool-path detection runs only when there is a board and the matched layer
                // is a TV7_Layer. Otherwise the flag stays false.
                if (innerLayer?.WrappedObject is Basic.TV7_Layer targetLayer)
                {
                    isRouteToolPathLayer = LayerHelper.IsRouteToolPathLayer(targetLayer, board);
                }
            }
            // A layer missing from the list yields null. Otherwise a fresh wrapper is built around
            // the given raw object, not the listed wrapper, carrying the listed name and colour.
            return innerLayer == null ? null : new PcbLayerWrapper(externalObject, innerLayer?.LayerName, innerLayer.LayerColor, isRouteToolPathLayer);
        }

        private IEnumerable<object> GetLayers(bool addCurrentLayerIfNotInSet = false)
        {
            // Single-layer mode is read from the first object's board when that board is an
            // IPCB_BoardEx. Any null along the chain counts as off.
            bool isSingleLayerMode = (DataObjects?.FirstOrDefault()?.GetBoard() as RT_PCB.IPCB_BoardEx)?.GetState_SingleLayerMode() == true;
            // Returns null when there is no first data object or it is not a
            // PcbPrimitiveDataObject. The boolean flags and the single-layer state go to
            // GetLayerListInDisplayOrder as given.
            return (DataObjectsInternal?.FirstOrDefault() as PcbPrimitiveDataObject)?.GetLayerListInDisplayOrder(true, true, true, true, false, true, false, false, isSingleLayerMode);
        }

        #endregion //Design Reuse & Names Navigation

        #region Parameters

        /// <summary>
        /// The key under which the parameter collection is fetched from the data objects.
        /// </summary>
        public const string ParametersPropertyName = "Parameters";

        private PcbParameterWrapperCollection parameters;

        /// <summary>
        /// The collection is fetched once and cached. ReloadParameters clears the cache so the next
        /// read fetches again. The cast requires a PcbParameterWrapperCollection or null.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbParameterWrapperCollection Parameters => parameters ?? (parameters = (PcbParameterWrapperCollection)GetDataObjectPropertyValue(ParametersPropertyName));

        [HiddenForMultiselectionDissimilarObjects]
        public PcbComponentParametersCollectionViewModel ParametersViewModel => parametersViewModel;

        /// <summary>
        /// Suspension is forwarded to the parameters view model after the base class.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            parametersViewModel?.SuspendCommands();
        }

        /// <summary>
        /// Resumption is forwarded to the parameters view model after the base class, matching
        /// SuspendCommands.
        /// </summary>
        public override void ResumeCommands()
        {
            base.ResumeCommands();
            parametersViewModel?.ResumeCommands();
        }

        /// <summary>
        /// Parameter items are disposed before the base cleanup runs.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            parametersViewModel?.DisposeItems();
            base.ImmediateCleanupWrappers();
        }

        #endregion //Parameters

        #region View Properties for Binding

        private bool isDesignReuseVisible;

        /// <summary>
        /// Title is re-raised together with this flag, because DataObjectTypeDisplayName switches
        /// between the design-reuse and component captions on it.
        /// </summary>
        public bool IsDesignReuseVisible
        {
            get => isDesignReuseVisible;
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

        #endregion //View Properties for Binding

        /// <summary>
        /// This method is async void, so the caller regains control at the first await and cannot
        /// wait for the vault load or the second parameter reload.
        /// </summary>
        protected override async void OnReload()
        {
            // The whole reload is skipped while the parameters view model reports IsEditing.
            if (parametersViewModel != null && parametersViewModel.IsEditing)
            {
                return;
            }

            // Each reload returns to the component view, not the design-reuse view.
            IsDesignReuseVisible = false;
            
            // Cancels a reusable-block load still in progress and swaps in a new token source for
            // the load started below.
            if (ReusableBlockSource.IsLoading)
            {
                reusableBlockCancelTokenSource.Cancel();
                reusableBlockCancelTokenSource = new CancellationTokenSource();
            }
            // These two flags are set before any await. IsVisibleReuseBlock reads false from here
            // on until IsReusableBlockInfoAvailable is set true again.
            ReusableBlockSource.IsReusableBlockInfoAvailable = false;
            ReusableBlockSource.IsLoading = true;

            // Selected parameter rows are saved before the items are cleared. They are restored at
            // the end, after the second parameter reload.
            if (parametersViewModel is { IsItems: true })
            {
                parametersViewModel.SaveSelectedItems();
                parametersViewModel.ClearItems();
            }

            // With no data objects, the cached Parameters collection is kept rather than
            // refetched.
            if (DataObjects != null)
            {
                ReloadParameters();
            }

            base.OnReload();
            // Can-execute is refreshed after the base reload, so the vault commands re-evaluate
            // against reloaded data.
            VaultSource?.RaiseCommandCanExecuteChanged();
#pragma warning disable VSTHRD101
            // Reusable block information must be loaded first (as it can modify "IsVisibleReuseBlock")
            await ReusableBlockSource.LoadDataAsync(reusableBlockCancelTokenSource.Token);
#pragma warning restore VSTHRD101

            // Raised only after the reusable-block load, because IsVisibleReuseBlock reads
            // IsReusableBlockInfoAvailable.
            UpdateDependentProperties(nameof(IsVisibleReuseBlock));
            // The vault load takes CancellationToken.None, so the token swap in a later reload
            // does not cancel it.
            await VaultSource.LoadDataAsync(CancellationToken.None);
            // after vault information loading parameters must be reloaded again because footprint (PcbComponentDataObject.Pattern)
            // may be changed from the latest revision only after data is loaded. This will cause parameter reload
            if (parametersViewModel != null)
            {
                parametersViewModel.ReloadParameters();
                parametersViewModel.NotifyPropertiesChanged();
                parametersViewModel.RestoreSelectedItems();
            }
        }

        /// <summary>
        /// Dropping the cache makes the Parameters getter fetch the collection again before
        /// notifying. A null fetch skips the notification.
        /// </summary>
        private void ReloadParameters()
        {
            parameters = null;
            Parameters?.NotifyPropertiesChanged();
        }

        #region Vault actions

        private ICommand exploreLibraryCommand;

        public ICommand ExploreLibraryCommand
        {
            get
            {
                // The command is always executable and is created once, on first access.
                return exploreLibraryCommand ?? (exploreLibraryCommand = new RelayCommand(ExploreLibrary, _ => true,
                           nameof(ExploreLibraryCommand), this));
            }
        }

        /// <summary>
        /// Only the first selected object is shown: in the vault explorer when the vault source
        /// reports IsInVault, otherwise in the library explorer. The service is told a dialog was
        /// presented in either case.
        /// </summary>
        private void ExploreLibrary(object obj)
        {
            switch(VaultSource.IsInVault)
            {
                case true:
                    DataObjects?.FirstOrDefault()?.ShowInVaultExplorer();
                    break;

                case false:
                    DataObjects?.FirstOrDefault()?.ShowLibraryInExplorer();
                    break;
            }
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        #endregion // Vault actions

        /// <summary>
        /// Acts only while placing. It maps a changed input property to the summary caption built
        /// from it and re-raises that caption, because the captions have no setters that would
        /// notify on their own.
        /// </summary>
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (IsPlacing)
            {
                switch (e.PropertyName)
                {
                    // A changed auto-position re-raises DesignatorRotation as well as the position
                    // caption.
                    case nameof(PcbComponentViewModel.DesignatorAutoPos):
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.DesignatorRotation));
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.DesignatorPositionDispalyText));
                        break;
                    case nameof(PcbComponentViewModel.DesignatorLayer):
                    case nameof(PcbComponentViewModel.DesignatorRotation):
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.DesignatorPositionDispalyText));
                        break;
                    // Any change among the font inputs of DesignatorFontSettingsText re-raises
                    // that caption.
                    case nameof(PcbComponentViewModel.DesignatorFontBold):
                    case nameof(PcbComponentViewModel.DesignatorFontName):
                    case nameof(PcbComponentViewModel.DesignatorTextKind):
                    case nameof(PcbComponentViewModel.DesignatorFontInverted):
                    case nameof(PcbComponentViewModel.DesignatorFontInvertedTTTextBorder):
                    case nameof(PcbComponentViewModel.DesignatorFontItalic):
                    case nameof(PcbComponentViewModel.DesignatorStrokeFontStyle):
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.DesignatorFontSettingsText));
                        break;
                    // The comment cases mirror the designator ones: auto-position also re-raises
                    // the rotation, and the font inputs re-raise CommentFontSettingsText.
                    case nameof(PcbComponentViewModel.CommentAutoPos):
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.CommentRotation));
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.CommentPositionDispalyText));
                        break;
                    case nameof(PcbComponentViewModel.CommentRotation):
                    case nameof(PcbComponentViewModel.CommentLayer):
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.CommentPositionDispalyText));
                        break;
                    case nameof(PcbComponentViewModel.CommentFontItalic):
                    case nameof(PcbComponentViewModel.CommentFontBold):
                    case nameof(PcbComponentViewModel.CommentFontName):
                    case nameof(PcbComponentViewModel.CommentTextKind):
                    case nameof(PcbComponentViewModel.CommentStrokeFontStyle):
                    case nameof(PcbComponentViewModel.CommentFontInverted):
                    case nameof(PcbComponentViewModel.CommentFontInvertedTTTextBorder):
                        EmitPropertyChangedEvent(nameof(PcbComponentViewModel.CommentFontSettingsText));
                        break;
                }
            }
        }

        #region Designator settings text

        /// <summary>
        /// Builds the one-line font summary. For example, TrueType with a font rendered as "Arial",
        /// bold set and inverted with border 10 gives "Arial, Bold, Inverted " followed by the
        /// converted text for 10. Stroke text gives only the style caption.
        /// </summary>
        public string DesignatorFontSettingsText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Any undefined input yields the fixed caption "Font Settings" instead of a
                // partial summary.
                if (!DesignatorFontValueDefined)
                {
                    return "Font Settings";
                }
                if (DesignatorTextKind == RT_PCB.TTextKind.eTTextKind_Stroke)
                {
                    sb.Append(Melnotro.Designer.InteractiveProperties.Common.Views.Resources.ViewEnumerations.GetCaptionPcbStrokeFontStyle(DesignatorStrokeFontStyle));
                }
                else if (DesignatorTextKind == RT_PCB.TTextKind.eTTextKind_TrueType)
                {
                    // The FontNameWrapper is appended in its string form. StringBuilder appends
                    // nothing for null.
                    sb.Append(DesignatorFontName);
                    if (DesignatorFontBold)
                    {
                        sb.Append(", Bold");
                    }
                    if (DesignatorFontItalic)
                    {
                        sb.Append(", Italic");
                    }
                    if (DesignatorFontInverted)
                    {
                        sb.Append(", Inverted");
                        // The border text is added only for a positive border, after a space, in
                        // the panel's MeasurementSystem.
                        if (DesignatorFontInvertedTTTextBorder > 0)
                        {
                            sb.Append($" {lengthConverter.Convert(DesignatorFontInvertedTTTextBorder, MeasurementSystem)}");
                        }
                    }
                }
                // A text kind other than Stroke or TrueType yields an empty string.
                return sb.ToString();
            }
        }

        /// <summary>
        /// Requires all six font inputs to be defined. The border is additionally required only
        /// when the current inverted value is true.
        /// </summary>
        public bool DesignatorFontValueDefined
        {
            get
            {
                bool result = IsPropertyValueDefined(nameof(DesignatorTextKind))
                    && IsPropertyValueDefined(nameof(DesignatorStrokeFontStyle))
                    && IsPropertyValueDefined(nameof(DesignatorFontName))
                    && IsPropertyValueDefined(nameof(DesignatorFontBold))
                    && IsPropertyValueDefined(nameof(DesignatorFontItalic))
                    && IsPropertyValueDefined(nameof(DesignatorFontInverted));

                if(DesignatorFontInverted)
                {
                    result &= IsPropertyValueDefined(nameof(DesignatorFontInvertedTTTextBorder));
                }
                
                return result;
            }
        }

        /// <summary>
        /// Builds the position summary. For example, a layer rendered as "Top Overlay",
        /// auto-position caption C and rotation 90 give "Top Overlay, C, Rotation: 90". A separator
        /// is added only when text precedes it, so an empty layer text produces no leading comma.
        /// </summary>
        public string DesignatorPositionDispalyText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!DesignatorPositionValueDefined)
                {
                    return "Position Settings";
                }

                sb.Append(DesignatorLayer);
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(Melnotro.Designer.InteractiveProperties.Common.Views.Resources.ViewEnumerations.GetCaptionPcbTextAutoPosition(DesignatorAutoPos));
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                // The rotation is printed through the string form of the
                // SmartNumericValue<double>.
                sb.Append($"Rotation: {DesignatorRotation}");
                return sb.ToString();
            }
        }

        /// <summary>
        /// All three position inputs must be defined for the summary to replace "Position
        /// Settings".
        /// </summary>
        public bool DesignatorPositionValueDefined
        {
            get
            {
                return IsPropertyValueDefined(nameof(DesignatorLayer))
                    && IsPropertyValueDefined(nameof(DesignatorAutoPos))
                    && IsPropertyValueDefined(nameof(DesignatorRotation));
            }
        }

        #endregion //Designator settings text

        #region Comment settings text

        /// <summary>
        /// The comment counterpart of DesignatorFontSettingsText, built from the Comment-prefixed
        /// properties in the same order.
        /// </summary>
        public string CommentFontSettingsText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!CommentFontValueDefined)
                {
                    return "Font Settings";
                }
                if (CommentTextKind == RT_PCB.TTextKind.eTTextKind_Stroke)
                {
                    sb.Append(Melnotro.Designer.InteractiveProperties.Common.Views.Resources.ViewEnumerations.GetCaptionPcbStrokeFontStyle(CommentStrokeFontStyle));
                }
                else if (CommentTextKind == RT_PCB.TTextKind.eTTextKind_TrueType)
                {
                    sb.Append(CommentFontName);
                    if (CommentFontBold)
                    {
                        sb.Append(", Bold");
                    }
                    if (CommentFontItalic)
                    {
                        sb.Append(", Italic");
                    }
                    if (CommentFontInverted)
                    {
                        sb.Append(", Inverted");
                        if (CommentFontInvertedTTTextBorder > 0)
                        {
                            sb.Append($" {lengthConverter.Convert(CommentFontInvertedTTTextBorder, MeasurementSystem)}");
                        }
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Same rule as DesignatorFontValueDefined: six inputs always, the border only when
        /// inverted.
        /// </summary>
        public bool CommentFontValueDefined
        {
            get
            {
                bool result = IsPropertyValueDefined(nameof(CommentTextKind))
                    && IsPropertyValueDefined(nameof(CommentStrokeFontStyle))
                    && IsPropertyValueDefined(nameof(CommentFontName))
                    && IsPropertyValueDefined(nameof(CommentFontBold))
                    && IsPropertyValueDefined(nameof(CommentFontItalic))
                    && IsPropertyValueDefined(nameof(CommentFontInverted));

                if (CommentFontInverted)
                {
                    result &= IsPropertyValueDefined(nameof(CommentFontInvertedTTTextBorder));
                }

                return result;
            }
        }

        /// <summary>
        /// The comment counterpart of DesignatorPositionDispalyText, with the same separator rule.
        /// </summary>
        public string CommentPositionDispalyText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (!CommentPositionValueDefined)
                {
                    return "Position Settings";
                }

                sb.Append(CommentLayer);
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(Melnotro.Designer.InteractiveProperties.Common.Views.Resources.ViewEnumerations.GetCaptionPcbTextAutoPosition(CommentAutoPos));
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append($"Rotation: {CommentRotation}");
                return sb.ToString();
            }
        }

        /// <summary>
        /// Layer, auto-position and rotation must all be defined for the comment position summary.
        /// </summary>
        public bool CommentPositionValueDefined
        {
            get
            {
                return IsPropertyValueDefined(nameof(CommentLayer))
                    && IsPropertyValueDefined(nameof(CommentAutoPos))
                    && IsPropertyValueDefined(nameof(CommentRotation));
            }
        }

        #endregion //Comment settings text

        #region Use source library files and Vault/Reusable Block panels

        /// <summary>
        /// False while VaultSource is null or reports that the component is not in the vault.
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleVaultSource => VaultSource?.IsInVault ?? false;

        /// <summary>
        /// True only when the reusable block is in the vault, its info is available, and
        /// PcbHelper.IsReuseBlock agrees. A null ReusableBlockSource reads as false.
        /// </summary>
        [HiddenForMultiselectionDissimilarObjects]
        public bool IsVisibleReuseBlock
        {
            get
            {
                if (ReusableBlockSource?.IsInVault ?? false)
                {
                    if (ReusableBlockSource?.IsReusableBlockInfoAvailable ?? false)
                    {
                        return PcbHelper.IsReuseBlock();
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Materialised with ToList, one entry per selected object. An entry is null where an
        /// object has no block info.
        /// </summary>
        public IEnumerable<ReusableBlockInfo> ReusableBlocks => DataObjects?.Select(x => x.ReusableBlockInfo).ToList();

        /// <summary>
        /// The public list keeps the selected objects that report IsAvailable. The explicit
        /// IReuseBlockSource implementation yields the non-null reusable block infos instead.
        /// </summary>
        public IEnumerable<IVaultItemRevision> ItemRevisions => DataObjects?.Where(x => x.IsAvailable);
        IEnumerable<IVaultItemRevision> IReuseBlockSource.ItemRevisions => DataObjects?.Where(x => x.ReusableBlockInfo != null).Select(x => x.ReusableBlockInfo);

        #endregion//Use source library files and Vault/Reusable Block panels

        #region Navigation

        /// <summary>
        /// Navigation to the reuse block name is always permitted.
        /// </summary>
        public bool CanNavigateToReuseBlockName()
        {
            return true;
        }

        /// <summary>
        /// Goes through NavigateToObjectCommand, which creates the command if no binding has yet.
        /// </summary>
        public void NavigateToReuseBlockName()
        {
            // The string reaches NavigateToProperty and then the navigation service as the
            // parameter name.
            NavigateToObjectCommand.Execute("ReuseBlockName");
        }

        /// <summary>
        /// The parameterless form forwards true to the EndUpdate overload.
        /// </summary>
        public void EndUpdate() => EndUpdate(true);

        #endregion // Navigation

        #region Choose Footprint commands

        private ICommand chooseFootprintCommand;

        public ICommand ChooseFootprintCommand
        {
            get
            {
                // Can-execute follows CanChooseFootprint from the data objects.
                return chooseFootprintCommand ?? (chooseFootprintCommand = new RelayCommand(ChooseFootprint, _ => CanChooseFootprint,
                    nameof(ChooseFootprint), this));
            }
        }

        /// <summary>
        /// Picks a footprint once and applies it to the whole selection.
        /// </summary>
        private void ChooseFootprint(object param)
        {
            PcbComponentDataObject pcbComponentDataObject = DataObjects?.FirstOrDefault();
            if (pcbComponentDataObject is null)
            {
                return;
            }

            // The selection runs on the first selected object only. Nothing else happens unless it
            // reports success.
            FootprintSelectionResult result = pcbComponentDataObject.ChooseFootprint();
            if (result.IsSuccess)
            {
                bool isFormatError = false;
                // The group update is opened and closed on the first object around the changes to
                // every selected object. The finally block closes it even when a change throws.
                pcbComponentDataObject.BeginGroupUpdate();
                try
                {
                    foreach (PcbComponentDataObject dataObject in DataObjects)
                    {
                        // A false result marks a format error, but the loop goes on with the
                        // remaining objects.
                        if (!dataObject.ChangeComponentFootprint(result))
                        {
                            isFormatError = true;
                        }
                    }
                }
                finally
                {
                    pcbComponentDataObject.EndGroupUpdate();
                }

                // These three properties are re-raised because changing the footprint changes what
                // they read.
                OnPropertyChanged(nameof(Pattern));
                OnPropertyChanged(nameof(SourceFootprintLibrary));
                OnPropertyChanged(nameof(FootprintDescription));
                // The message panel is shown once for the whole selection, however many objects
                // failed.
                if (isFormatError)
                {
                    DXP.Utils.ShowMessagePanel();
                }
            }

            // This is reported whether or not a footprint was chosen, including after a cancelled
            // or unsuccessful selection.
            viewRepresentationService.ViewModelDialogPresented(this);
        }

        #endregion

        #region Footprint slider commands

        private double currentSliderValue;

        /// <summary>
        /// Slider property last remembered position
        /// </summary>
        public double CurrentSliderValue
        {
            get { return currentSliderValue; }
            set
            {
                if (Math.Abs(currentSliderValue - value) >= 0)
                {
                    currentSliderValue = value;
                    OnPropertyChanged("CurrentSliderValue");
                }
            }
        }

        #endregion //Footprint slider commands

        #region Sub controls navigation

        private ICommand navigateToObjectCommand;

        [ViewGeneratorIgnore]
        public ICommand NavigateToObjectCommand
        {
            get
            {
                // Disabled in dialog mode. The string argument names the component parameter to
                // navigate to.
                return navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty,
                    _ => !IsDialogMode));
            }
        }

        private void NavigateToProperty(string parameterName)
        {
            // Passes the whole selection, not just the first object, to the navigation service.
            navigationPcbService.NavigateToComponentParameter(DataObjects, parameterName);
        }

        /// <summary>
        /// Navigation is offered only outside placing, primitive defaults and dialog mode.
        /// </summary>
        public bool CanNavigateToObject => !IsPlacing && !IsPrimitiveDefaults && !IsDialogMode;

        #endregion //Sub controls navigation

        #region 3DModel

        /// <summary>
        /// False when nothing is selected or no selected component has a body.
        /// </summary>
        public bool HasComponentBody =>DataObjects?.Any(d => d.HasComponentBody) ?? false;

        #endregion

        public bool ShowReuseBlockName { get; set; }

        /// <summary>
        /// For BodyOpacity3D in multi-selection with at least one body, only objects with a body
        /// take part in the read. Every other property and case goes to the base.
        /// </summary>
        protected override object GetDataObjectPropertyValue(string propName)
        {
            if (string.Equals(propName, nameof(BodyOpacity3D)) && MultiSelectionMode && HasComponentBody)
            {
                return GetDataObjectPropertyValue(propName, GetDataObjectWithBodyOpacity);
            }

            return base.GetDataObjectPropertyValue(propName);
        }

        /// <summary>
        /// The filter passed to the base read: it keeps PcbComponentDataObject instances that have
        /// a component body.
        /// </summary>
        private bool GetDataObjectWithBodyOpacity(IDataObject dataObject)
        {
            return dataObject is PcbComponentDataObject pcbobject && pcbobject.HasComponentBody;
        }

        /// <summary>
        /// Only the two text properties get SpecialSymbolConverter.Default. Every other property
        /// gets no postprocess converter.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(PcbComponentDataObject.CommentText):
                case nameof(PcbComponentDataObject.DesignatorText):
                    return SpecialSymbolConverter.Default;
            }
            return null;
        }

        #region Title

        /// <summary>
        /// Object type name
        /// </summary>
        public override string DataObjectTypeDisplayName => IsDesignReuseVisible ? Resources.DesignReuse : Resources.Component;
        /// <summary>
        /// The designator text is focused by default when the panel opens.
        /// </summary>
        public override string DefaultFocusedPropertyName => nameof(PcbComponentDataObject.DesignatorText);

        #endregion //Title
        #region Text for substitute fonts

        /// <summary>
        /// Returns write-back proxies for the selected objects whose TrueType font for the
        /// requested text is not among the installed fonts.
        /// </summary>
        public override List<ITextDataObject> GetObjectsWithUnavailableFonts(CheckFontFor checkFontFor)
        {
            // The installed fonts are read once into a set and reused for every object tested.
            var installedFonts = new HashSet<FontNameWrapper>(FontNameWrapperHelper.GetInstalledFonts());
            switch (checkFontFor)
            {
                case CheckFontFor.Designator:
                    // ToList evaluates the filter now. The proxies then write each object's
                    // DesignatorFontNameStr, a string, not a FontNameWrapper.
                    return DataObjects.Where(o => (checkFontFor == CheckFontFor.All || o.DesignatorTextKind == RT_PCB.TTextKind.eTTextKind_TrueType) && !installedFonts.Contains(o.DesignatorFontName))
                        .Select(o => new TextDataObjectProxy(() => o.DesignatorFontNameStr, s => o.DesignatorFontNameStr = s)).Cast<ITextDataObject>().ToList();
                case CheckFontFor.Comment:
                    // The comment branch tests CommentTextKind and CommentFontName and writes
                    // CommentFontNameStr through its proxies.
                    return DataObjects.Where(o => (checkFontFor == CheckFontFor.All || o.CommentTextKind == RT_PCB.TTextKind.eTTextKind_TrueType) && !installedFonts.Contains(o.CommentFontName)).Select(o => new TextDataObjectProxy(() => o.CommentFontNameStr, s => o.CommentFontNameStr = s)).Cast<ITextDataObject>().ToList();
                default:
                    // Any value other than Designator or Comment throws
                    // ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException(nameof(checkFontFor));
            }
        }

        #endregion //Text for substitute fonts

        /// <summary>
        /// Adapts a getter and setter pair to ITextDataObject. Reading or writing FontNameStr goes
        /// straight to the captured data object, with no copy held in the proxy.
        /// </summary>
        private class TextDataObjectProxy : ITextDataObject
        {
            private readonly Func<string> fontNameStrGet;
            private readonly Action<string> fontNameStrSet;

            public TextDataObjectProxy(Func<string> fontNameStrGet, Action<string> fontNameStrSet)
            {
                this.fontNameStrGet = fontNameStrGet;
                this.fontNameStrSet = fontNameStrSet;
            }

            public string FontNameStr
            {
                get => fontNameStrGet();
                set => fontNameStrSet(value);
            }
        }
    }
}
