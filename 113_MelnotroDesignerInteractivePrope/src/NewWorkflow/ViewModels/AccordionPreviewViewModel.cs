/*
 * Drives the accordion tuning panel for the selected PCB data objects. It builds the list of
 * offered modes from the first object's auto-tuning and face-filling flags. It reads and writes
 * Mode through the shared update strategy and keeps one preview container view model that matches
 * the chosen mode. A show/hide preview flag is stored in the settings service per data-object type
 * and read again on each Update. Six boolean flags combine that flag with the selected mode, so
 * that exactly one is true whenever a mode is selected.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class AccordionPreviewViewModel : PropertyViewModelBase<IAccordionDataObject>
{
    /// <summary>
    /// Settings key for the preview flag; its section is the first data object's runtime type name,
    /// so every object of one type shares the stored value.
    /// </summary>
    private const string ShowAccordionPreviewKey = "ShowAccordionPreview";
    private readonly ISettingsService settingsService;
    private readonly LengthValueConverter lengthFormatter;
    private readonly SmartNumericDoubleConverter doubleConverter;
    private readonly DoublePercentageConvertor doublePercentageConvertor;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IAnalyticsService analyticsService;
    private bool isPreviewShown;
    private readonly IUpdateStrategy updateStrategy;
    /// <summary>
    /// Replaced each time SetCurrentPreviewContainer runs; null while no mode is selected.
    /// </summary>
    private AccordionPreviewContainerViewModel? currentPreviewContainer;

    public AccordionPreviewViewModel
        (IReadOnlyList<IAccordionDataObject> dataObjects,
            ISettingsService settingsService,
            LengthValueConverter lengthFormatter,
            SmartNumericDoubleConverter doubleConverter,
            DoublePercentageConvertor doublePercentageConvertor,
            PcbPropertiesSharedData propertiesSharedData, 
            IAnalyticsService analyticsService) 
        : base(dataObjects)
    {
        AccordionModes = new ObservableCollectionEx<AccordionModeViewModel>();
        this.settingsService = settingsService;
        this.lengthFormatter = lengthFormatter;
        this.doubleConverter = doubleConverter;
        this.doublePercentageConvertor = doublePercentageConvertor;
        this.propertiesSharedData = propertiesSharedData;
        this.analyticsService = analyticsService;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        // Reads the stored preview flag before the mode list and container exist; a missing or
        // unparsable setting leaves it false.
        SetupIsPreviewShownState();

        // Auto tuning takes precedence over face filling, and only the last branch offers all
        // three modes.
        if (IsAutoTuning)
        {
            AccordionModes.Add(new AccordionModeViewModel(RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION, Resources.AccordionEditor_AccordionAutotuning));
            if (DataModel.Helpers.PcbHelper.IsPhaseTuningEnabled())
            {
                AccordionModes.Add(new AccordionModeViewModel(RT_PCB.TAccordionMode.ACCORDION_MODE_SAWTOOTH, Resources.AccordionEditor_SawtoothAutotuning));
            }
            else if (AccordionMode is null || (AccordionMode.Mode != RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION))
            {
                AccordionMode = AccordionModes.FirstOrDefault(mode => mode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION);
            }
        }
        else if (IsFaceFilling)
        {
            AccordionModes.Add(new AccordionModeViewModel(RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE, Resources.AccordionEditor_Trombone));

            if (AccordionMode is null || (AccordionMode.Mode != RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE))
            {
                AccordionMode = AccordionModes.FirstOrDefault(mode => mode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE);
            }
        }
        else
        {
            AccordionModes.Add(new AccordionModeViewModel(RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION, Resources.AccordionEditor_Accordion));
            AccordionModes.Add(new AccordionModeViewModel(RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE, Resources.AccordionEditor_Trombone));
            AccordionModes.Add(new AccordionModeViewModel(RT_PCB.TAccordionMode.ACCORDION_MODE_SAWTOOTH, Resources.AccordionEditor_Sawtooth));
        }

        // Runs after the list is complete, because the AccordionMode getter only finds modes
        // present in AccordionModes.
        SetCurrentPreviewContainer();
    }

    public override string PropAutomationId => "AccordionPreview";
    public override Guid[] DependentPropertiesIds => [];

    public ObservableCollectionEx<AccordionModeViewModel> AccordionModes { get; }

    public bool IsPreviewShown
    {
        get => isPreviewShown;
        set
        {
            Set(ref isPreviewShown, value, nameof(IsPreviewShown));
            // Stored as lowercase "true" or "false", which bool.TryParse in
            // SetupIsPreviewShownState reads back. The write and the analytics report run on every
            // assignment.
            settingsService.WriteSection(DataObjectsChecked.First().GetType().Name, ShowAccordionPreviewKey, isPreviewShown.ToString().ToLowerInvariant());
            analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope, isPreviewShown ? "Preview.Show" : "Preview.Hide");
            UpdatePreviewsVisibility();
        }
    }

    public AccordionModeViewModel? AccordionMode
    {
        // Null when GetIsPropertyValueDefined reports Mode as undefined, or when the first
        // object's Mode has no entry in AccordionModes.
        get => !GetIsPropertyValueDefined(accordion => accordion.Mode) ? null : AccordionModes.FirstOrDefault(modeVm => modeVm.Mode == GetFromFirstObjectChecked(f => f.Mode));
        set
        {
            // Writes the mode to every data object through the shared update strategy, not only to
            // the first one.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                accordion => accordion.Mode = value.Mode,
                PropertyId,
                nameof(IAccordionDataObject.Mode));

            RaisePropertyChanged(nameof(AccordionMode));

            // Rebuilds the container before the visibility flags are raised, so views switching on
            // those flags find the new container already in place.
            SetCurrentPreviewContainer();

            UpdatePreviewsVisibility();

            // Asks the shared data to refresh all properties, since other properties may depend on
            // the mode.
            propertiesSharedData.InvokeUpdateAll();
        }
    }

    /// <summary>
    /// False whenever a single mode is offered. For example, face filling offers only Trombone, and
    /// auto tuning with phase tuning off offers only Accordion.
    /// </summary>
    public bool IsAccordionModeVisible => AccordionModes.Count > 1;

    /// <summary>
    /// During auto tuning the mode can always be changed. Otherwise it can change only while the
    /// first object is an interactive length-tuning process whose tuning has not started.
    /// </summary>
    public bool IsAccordionModeEnabled => IsAutoTuning || GetFromFirstObjectChecked(first => first is PcbLengthTuningInteractiveProcessDataObject { IsTuningStarted: false });

    public bool IsPreviewContainerVisible => GetIsPropertyValueDefined(accordion => accordion.Mode);

    /// <summary>
    /// Each Preview/NoPreview pair splits one mode by the preview flag; all six are false while
    /// AccordionMode is null.
    /// </summary>
    public bool IsShownPreviewAccordion => IsPreviewShown && AccordionMode is not null && AccordionMode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION;
    public bool IsShownNoPreviewAccordion => !IsPreviewShown && AccordionMode is not null && AccordionMode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION;

    public bool IsShownPreviewTrombone => IsPreviewShown && AccordionMode is not null && AccordionMode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE;
    public bool IsShownNoPreviewTrombone => !IsPreviewShown && AccordionMode is not null && AccordionMode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE;

    public bool IsShownPreviewSawtooth => IsPreviewShown && AccordionMode is not null && AccordionMode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_SAWTOOTH;
    public bool IsShownNoPreviewSawtooth => !IsPreviewShown && AccordionMode is not null && AccordionMode.Mode == RT_PCB.TAccordionMode.ACCORDION_MODE_SAWTOOTH;

    /// <summary>
    /// Both flags are taken from the first object only.
    /// </summary>
    public bool IsAutoTuning => GetFromFirstObjectChecked(f => f.IsAutoTuning);
    public bool IsFaceFilling => GetFromFirstObjectChecked(f => f.IsFaceFilling);

    public AccordionPreviewContainerViewModel? CurrentPreviewContainer
    {
        get => currentPreviewContainer;
        private set
        {
            // The three typed views of the container are raised as well; at most one of them is
            // non-null, matching the container's runtime type.
            Set(ref currentPreviewContainer, value, nameof(CurrentPreviewContainer));
            OnPropertyChanged(nameof(PreviewAccordionViewModel));
            OnPropertyChanged(nameof(PreviewTromboneViewModel));
            OnPropertyChanged(nameof(PreviewSawtoothViewModel));
        }
    }

    public PreviewAccordionViewModel? PreviewAccordionViewModel => CurrentPreviewContainer as PreviewAccordionViewModel;
    public PreviewTromboneViewModel? PreviewTromboneViewModel => CurrentPreviewContainer as PreviewTromboneViewModel;
    public PreviewSawtoothViewModel? PreviewSawtoothViewModel => CurrentPreviewContainer as PreviewSawtoothViewModel;

    /// <summary>
    /// Releases this view model's data objects first, then those held by the current preview
    /// container.
    /// </summary>
    public override void ReleaseDataObjects()
    {
        base.ReleaseDataObjectsBase();
        CurrentPreviewContainer?.ReleaseDataObjects();
    }

    public override void Update()
    {
        SetupIsPreviewShownState();
        // An empty property name tells WPF bindings that every property changed. The container is
        // refreshed before this view model.
        CurrentPreviewContainer?.RaisePropertyChanged(string.Empty);
        base.RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        // Yields the label of the action currently available: Hide when the preview is shown, Show
        // otherwise.
        yield return IsPreviewShown ? Resources.HidePreview : Resources.ShowPreview;
        yield return Resources.AccordionEditor_Accordion;
        yield return Resources.AccordionEditor_Trombone;
        yield return Resources.AccordionEditor_Sawtooth;
        if (CurrentPreviewContainer is not null)
        {
            foreach (string? currentPreviewContainerSearchableString in CurrentPreviewContainer.GetSearchableStrings())
            {
                yield return currentPreviewContainerSearchableString;
            }
        }
    }

    protected override bool IsReadOnlyOverride() => propertiesSharedData.IsLockPrimitive;

    private void SetupIsPreviewShownState()
    {
        // A missing or unparsable value keeps the current field value, so the last known state
        // stays in force.
        if (bool.TryParse(settingsService.ReadSection(FirstObjectUnchecked.GetType().Name, ShowAccordionPreviewKey), out bool isPreviewShown))
        {
            // Assigns the field directly rather than the property, so reading the setting back
            // writes no setting and sends no analytics report.
            this.isPreviewShown = isPreviewShown;
            OnPropertyChanged(nameof(IsPreviewShown));
        }
    }

    private void SetCurrentPreviewContainer()
    {
        // Creates a new container on every call, passing this view model. Null when no mode is
        // selected.
        CurrentPreviewContainer = AccordionMode?.Mode switch
        {
            RT_PCB.TAccordionMode.ACCORDION_MODE_ACCORDION => new PreviewAccordionViewModel(this, lengthFormatter, doubleConverter, doublePercentageConvertor, propertiesSharedData, analyticsService),
            RT_PCB.TAccordionMode.ACCORDION_MODE_TROMBONE => new PreviewTromboneViewModel(this, lengthFormatter, doubleConverter, doublePercentageConvertor, propertiesSharedData, analyticsService),
            RT_PCB.TAccordionMode.ACCORDION_MODE_SAWTOOTH => new PreviewSawtoothViewModel(this, lengthFormatter, doubleConverter, doublePercentageConvertor, propertiesSharedData, analyticsService),
            _ => null
        };
    }

    private void UpdatePreviewsVisibility()
    {
        // Raised after AccordionMode or IsPreviewShown changes, because all six flags are computed
        // from those two values.
        RaisePropertyChanged(nameof(IsShownPreviewAccordion));
        RaisePropertyChanged(nameof(IsShownNoPreviewAccordion));
        RaisePropertyChanged(nameof(IsShownPreviewTrombone));
        RaisePropertyChanged(nameof(IsShownNoPreviewTrombone));
        RaisePropertyChanged(nameof(IsShownPreviewSawtooth));
        RaisePropertyChanged(nameof(IsShownNoPreviewSawtooth));
    }
}
