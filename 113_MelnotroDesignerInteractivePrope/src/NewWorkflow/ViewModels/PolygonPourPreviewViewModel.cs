/*
 * Drives the polygon pour preview section of a property panel for one or more selected pourable
 * polygons. It reads and saves a show/hide preview flag through the settings service. It exposes
 * fill mode, pour-over, remove-dead-copper and optimal-void-rotation values, which it writes
 * through the shared update strategy. It also picks a preview container view model that matches
 * the current fill mode. Changing fill mode or pour-over rebuilds that container and re-raises the
 * visibility flags the view binds to, so that one preview or no-preview state is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.AccordionPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PolygonPourPreview;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class PolygonPourPreviewViewModel : PropertyViewModelBase<IPourablePolygonDataObject>
{
    /// <summary>
    /// Settings key, stored under a section named after the data object's runtime type, so the flag
    /// is shared by all objects of one type rather than kept per object.
    /// </summary>
    private const string ShowPolygonPourPreviewKey = "ShowPolygonPourPreview";
    
    private readonly ISettingsService settingsService;
    private readonly LengthValueConverter lengthFormatter;
    private readonly SquareMilsValueConverter squareMilsFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    private readonly IAnalyticsService analyticsService;
    /// <summary>
    /// Taken from propertiesSharedData once; every setter below routes its writes through it,
    /// passing PropertyId and the property name.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;

    /// <summary>
    /// Backing field that stays false until a value that parses as a bool is read from settings.
    /// </summary>
    private bool isPreviewShown;
    /// <summary>
    /// Replaced rather than mutated whenever SetCurrentPreviewContainer runs.
    /// </summary>
    private IPolygonPourPreviewContainerViewModel? currentPreviewContainer;

    public PolygonPourPreviewViewModel(
        IReadOnlyList<IPourablePolygonDataObject> dataObjects,
        ISettingsService settingsService,
        LengthValueConverter lengthFormatter,
        SquareMilsValueConverter squareMilsFormatter,
        PcbPropertiesSharedData propertiesSharedData,
        IAnalyticsService analyticsService)
        : base(dataObjects)
    {
        this.settingsService = settingsService;
        this.lengthFormatter = lengthFormatter;
        this.squareMilsFormatter = squareMilsFormatter;
        this.propertiesSharedData = propertiesSharedData;
        this.analyticsService = analyticsService;
        updateStrategy = propertiesSharedData.UpdateStrategy;

        // Loads the saved flag, then builds the container that matches the first checked object's
        // fill mode.
        SetupIsPreviewShownState();
        SetCurrentPreviewContainer();
    }

    public override string? PropAutomationId => "PolygonPourPreview";
    public override Guid[] DependentPropertiesIds => Array.Empty<Guid>();
    
    /// <summary>
    /// The container was given its own arrays of the same data objects, so it is released
    /// separately after this view model's own objects.
    /// </summary>
    public override void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
        CurrentPreviewContainer?.ReleaseDataObjects();
    }

    /// <summary>
    /// Reloads the flag, notifies all properties, then rebuilds the container and has the new
    /// container notify all of its properties too.
    /// </summary>
    public override void Update()
    {
        SetupIsPreviewShownState();

        // An empty property name is the INotifyPropertyChanged convention for "all properties
        // changed".
        RaisePropertyChanged(string.Empty);

        SetCurrentPreviewContainer();
        CurrentPreviewContainer?.RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string?> GetSearchableStrings()
    {
        // Only the toggle label currently visible is searchable, so "Hide" is searchable while the
        // preview is shown and "Show" while it is hidden.
        yield return IsPreviewShown ? Resources.HidePreview : Resources.ShowPreview;
        yield return Resources.PolygonPour_FillMode_Solid;
        yield return Resources.PolygonPour_FillMode_Hatched;
        yield return Resources.PolygonPour_FillMode_None;
        yield return Resources.PolygonPour_RemoveDeadCopper;
        yield return Resources.PolygonPour_OptimalVoidRotation;

        // Includes the container's strings so a search can match text inside the active preview.
        if (CurrentPreviewContainer != null)
        {
            foreach (var searchableStr in CurrentPreviewContainer.GetSearchableStrings())
            {
                yield return searchableStr;
            }
        }

        // Yields null when the pour-over value is undefined.
        yield return PourOver?.Name;
    }

    protected override bool IsReadOnlyOverride()
    {
        return propertiesSharedData.IsLockPrimitive;
    }

    #region IsPolygonPour

    /// <summary>
    /// Any split plane in the selection makes this false; an empty checked list makes it true, as
    /// All returns true over no items.
    /// </summary>
    public bool IsPolygonPour => DataObjectsChecked.All(dataObject => dataObject is PcbPolygonPourDataObject);

    #endregion

    #region IsPreviewShown

    /// <summary>
    /// bool.TryParse accepts "true"/"false" regardless of case; a missing or other value leaves the
    /// current flag unchanged and raises nothing.
    /// </summary>
    private void SetupIsPreviewShownState()
    {
        var isShowPreviewFromSettings = bool.TryParse(settingsService.ReadSection(FirstObjectUnchecked.GetType().Name,
            ShowPolygonPourPreviewKey), out var isShowPreview);

        if (isShowPreviewFromSettings)
        {
            isPreviewShown = isShowPreview;
            
            OnPropertyChanged(nameof(IsPreviewShown));
        }
    }

    public bool IsPreviewShown
    {
        get => isPreviewShown;
        set
        {
            Set(ref isPreviewShown, value);

            // Stores "true" or "false" in lowercase; First() throws if no objects are checked.
            settingsService.WriteSection(DataObjectsChecked.First().GetType().Name, ShowPolygonPourPreviewKey, isPreviewShown.ToString().ToLowerInvariant());

            analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope,
                isPreviewShown ? "Preview.Show" : "Preview.Hide");

            // Only visibility flags are re-raised, because the container type depends on fill mode
            // and not on this flag.
            UpdatePreviewsVisibility();
        }
    }

    #endregion

    #region FillMode

    /// <summary>
    /// Requires every checked object to be a polygon pour, in addition to the base check on their
    /// FillMode values.
    /// </summary>
    public bool IsDefinedFillMode => IsPolygonPour && GetIsPropertyValueDefined(polygonPour => (polygonPour as PcbPolygonPourDataObject)?.FillMode);

    /// <summary>
    /// Static, so one list instance is shared by every view model of this class.
    /// </summary>
    public static IList<PolygonPourFillModeViewModel> FillModes { get; } = new List<PolygonPourFillModeViewModel>
    {
        new(PolygonPourFillMode.Solid, Resources.PolygonPour_FillMode_Solid),
        new(PolygonPourFillMode.Hatched, Resources.PolygonPour_FillMode_Hatched),
        new(PolygonPourFillMode.None, Resources.PolygonPour_FillMode_None),
    };

    public PolygonPourFillModeViewModel? FillMode
    {
        // Null when the mode is undefined, which leaves the view with no selection; otherwise
        // returns the entry whose Mode equals the first checked object's mode.
        get => IsDefinedFillMode
            ? FillModes.FirstOrDefault(modeVm => modeVm.Mode == GetFromFirstObjectChecked(f => (f as PcbPolygonPourDataObject)?.FillMode))
            : null;
        set
        {
            // The cast means every data object must be a PcbPolygonPourDataObject, and value must
            // be non-null because value.Mode is read.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, polygonPour =>
                {
                    ((PcbPolygonPourDataObject)polygonPour).FillMode = value.Mode;
                },
                PropertyId,
                nameof(FillMode));

            RaisePropertyChanged(nameof(FillMode));
            RaisePropertyChanged(nameof(IsDefinedFillMode));

            // A new mode needs a different preview type; for example, going from Solid to Hatched
            // replaces a PreviewSolidViewModel with a PreviewHatchedViewModel.
            SetCurrentPreviewContainer();
            UpdatePreviewsVisibility();
            // Raised only here, since the container's visibility depends on IsDefinedFillMode.
            RaisePropertyChanged(nameof(IsPreviewContainerVisible));
        }
    }

    #endregion

    #region PourOver

    public bool IsDefinedPourOver => IsPolygonPour && GetIsPropertyValueDefined(polygonPour => (polygonPour as PcbPolygonPourDataObject)?.PourOver);

    public static IList<PolygonPourOverViewModel> PourOvers { get; } = new List<PolygonPourOverViewModel>
    {
        new(TPolygonPourOver.ePourOverNone, Resources.PolygonPour_PourOver_None),
        new(TPolygonPourOver.ePourOverSameNet, Resources.PolygonPour_PourOver_SameNet),
        new(TPolygonPourOver.ePourOverSameNetPolygons, Resources.PolygonPour_PourOver_SameNetPolygons),
    };

    public PolygonPourOverViewModel? PourOver
    {
        // The direct cast is reached only when IsDefinedPourOver is true, which already requires
        // every checked object to be a polygon pour.
        get => IsDefinedPourOver
            ? PourOvers.FirstOrDefault(pourOverVm => pourOverVm.PourOver == GetFromFirstObjectChecked(f => ((PcbPolygonPourDataObject)f).PourOver))
            : null;
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, polygonPour =>
                {
                    ((PcbPolygonPourDataObject)polygonPour).PourOver = value.PourOver;
                },
                PropertyId,
                nameof(PourOver));

            RaisePropertyChanged(nameof(PourOver));
            RaisePropertyChanged(nameof(IsDefinedPourOver));

            // Fill mode is unchanged, but the container is rebuilt so that it reads the new
            // pour-over value.
            SetCurrentPreviewContainer();
            UpdatePreviewsVisibility();
        }
    }

    #endregion

    #region CurrentPreviewContainer

    /// <summary>
    /// Solid mode passes all checked objects; Hatched and None pass only the polygon pours. For
    /// example, a selection whose pours mix Solid and Hatched has no defined mode and falls to the
    /// else branch.
    /// </summary>
    private void SetCurrentPreviewContainer()
    {
        var fillMode = FillMode?.Mode;
        if (fillMode.HasValue)
        {
            switch (fillMode.Value)
            {
                case PolygonPourFillMode.Solid:
                    CurrentPreviewContainer = new PreviewSolidViewModel(
                        this,
                        DataObjectsChecked.ToArray(),
                        lengthFormatter,
                        squareMilsFormatter,
                        propertiesSharedData);
                    break;
                case PolygonPourFillMode.Hatched:
                    CurrentPreviewContainer = new PreviewHatchedViewModel(
                        this,
                        DataObjectsChecked.OfType<PcbPolygonPourDataObject>().ToArray(),
                        lengthFormatter,
                        squareMilsFormatter,
                        propertiesSharedData);
                    break;
                case PolygonPourFillMode.None:
                    CurrentPreviewContainer = new PreviewNoneViewModel(
                        this,
                        DataObjectsChecked.OfType<PcbPolygonPourDataObject>().ToArray(),
                        lengthFormatter,
                        squareMilsFormatter,
                        propertiesSharedData);
                    break;
            }
        }
        else
        {
            // An all-pour selection with mixed modes gets no container; a selection with any split
            // plane gets a solid preview over all checked objects.
            CurrentPreviewContainer = IsPolygonPour
                ? null
                : new PreviewSolidViewModel(
                    this,
                    DataObjectsChecked.ToArray(),
                    lengthFormatter,
                    squareMilsFormatter,
                    propertiesSharedData);
        }
    }


    /// <summary>
    /// Forwards the search text so the active container can filter or highlight its own content.
    /// </summary>
    protected override void OnSearchTextChanged()
    {
        base.OnSearchTextChanged();

        if (CurrentPreviewContainer != null)
        {
            CurrentPreviewContainer.SearchText = SearchText;
        }
    }

    #endregion

    #region CurrentPreviewContainer Visibility

    /// <summary>
    /// One change can flip several flags at once, so all of them and their summary are re-raised
    /// together.
    /// </summary>
    private void UpdatePreviewsVisibility()
    {
        RaisePropertyChanged(nameof(IsShownPreviewSolid));
        RaisePropertyChanged(nameof(IsShownNoPreviewSolid));
        RaisePropertyChanged(nameof(IsShownPreviewHatched));
        RaisePropertyChanged(nameof(IsShownNoPreviewHatched));
        RaisePropertyChanged(nameof(IsShownPreviewNone));
        RaisePropertyChanged(nameof(IsShownNoPreviewNone));
        RaisePropertyChanged(nameof(IsAnyPreviewShown));
    }

    /// <summary>
    /// True if the selection contains any split plane, or if it holds only pours that share one
    /// fill mode.
    /// </summary>
    public bool IsPreviewContainerVisible => DataObjectsChecked.Any(dataObject => dataObject is PcbSplitPlaneDataObject) ||
                                             (IsPolygonPour && IsDefinedFillMode);

    /// <summary>
    /// Uses OfType, so split planes are ignored; a selection of only split planes runs All over an
    /// empty sequence, which gives true, so the solid preview applies.
    /// </summary>
    public bool IsShownPreviewSolid =>
        IsPreviewShown && DataObjectsChecked.OfType<PcbPolygonPourDataObject>().All(polygonPour => polygonPour.FillMode == PolygonPourFillMode.Solid);

    public bool IsShownNoPreviewSolid =>
        !IsPreviewShown && DataObjectsChecked.OfType<PcbPolygonPourDataObject>().All(polygonPour => polygonPour.FillMode == PolygonPourFillMode.Solid);

    /// <summary>
    /// Hatched and None states need an all-pour selection with that single defined mode.
    /// </summary>
    public bool IsShownPreviewHatched =>
        IsPolygonPour && IsPreviewShown && FillMode?.Mode == PolygonPourFillMode.Hatched;

    public bool IsShownNoPreviewHatched =>
        IsPolygonPour && !IsPreviewShown && FillMode?.Mode == PolygonPourFillMode.Hatched;

    public bool IsShownPreviewNone =>
        IsPolygonPour && IsPreviewShown && FillMode?.Mode == PolygonPourFillMode.None;

    public bool IsShownNoPreviewNone =>
        IsPolygonPour && !IsPreviewShown && FillMode?.Mode == PolygonPourFillMode.None;

    /// <summary>
    /// False when the pours have mixed fill modes, because every flag above then fails.
    /// </summary>
    public bool IsAnyPreviewShown =>
        IsShownPreviewSolid
        || IsShownNoPreviewSolid
        || IsShownPreviewHatched
        || IsShownNoPreviewHatched
        || IsShownPreviewNone
        || IsShownNoPreviewNone;

    /// <summary>
    /// Simply the inverse of the helper's availability check.
    /// </summary>
    public bool IsPolygonArcPourDisabled => !PcbHelper.IsPolygonArcPourAvailable();

    #endregion

    public IPolygonPourPreviewContainerViewModel? CurrentPreviewContainer
    {
        get => currentPreviewContainer;
        // The three typed accessors below are derived from this field, so they are re-notified on
        // every assignment.
        private set
        {
            Set(ref currentPreviewContainer, value);
            OnPropertyChanged(nameof(PreviewSolidViewModel));
            OnPropertyChanged(nameof(PreviewHatchedViewModel));
            OnPropertyChanged(nameof(PreviewNoneViewModel));
        }
    }

    /// <summary>
    /// At most one of these three accessors is non-null at a time, which lets the view bind each
    /// preview template to its own type.
    /// </summary>
    public PreviewSolidViewModel? PreviewSolidViewModel => currentPreviewContainer as PreviewSolidViewModel;

    public PreviewHatchedViewModel? PreviewHatchedViewModel => currentPreviewContainer as PreviewHatchedViewModel;

    public PreviewNoneViewModel? PreviewNoneViewModel => currentPreviewContainer as PreviewNoneViewModel;

    #region RemoveDead

    public bool RemoveDead
    {
        // Reads only the first checked object; IsDefinedRemoveDead shows whether the whole
        // selection agrees on this value.
        get => GetFromFirstObjectChecked(first => first.RemoveDead);
        set
        {
            // Applies the value to every unchecked data object through the shared update strategy.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, polygonPour =>
                {
                    polygonPour.RemoveDead = value;
                },
                PropertyId,
                nameof(RemoveDead));

            RaisePropertyChanged(nameof(RemoveDead));
            // Re-raised because a write can turn a mixed selection into a uniform one.
            RaisePropertyChanged(nameof(IsDefinedRemoveDead));
        }
    }


    public bool IsDefinedRemoveDead => GetIsPropertyValueDefined(polygonPour => polygonPour.RemoveDead);

    #endregion

    #region OptimalVoidRotation

    public bool OptimalVoidRotation
    {
        // Like RemoveDead, this reflects only the first checked object.
        get => GetFromFirstObjectChecked(first => first.OptimalVoidRotation);
        set
        {
            // Written to all unchecked data objects in one update-strategy call.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, polygonPour =>
                {
                    polygonPour.OptimalVoidRotation = value;
                },
                PropertyId,
                nameof(OptimalVoidRotation));

            RaisePropertyChanged(nameof(OptimalVoidRotation));
            RaisePropertyChanged(nameof(IsDefinedOptimalVoidRotation));
        }
    }


    /// <summary>
    /// Tells the view whether the checked selection agrees on this flag.
    /// </summary>
    public bool IsDefinedOptimalVoidRotation => GetIsPropertyValueDefined(polygonPour => polygonPour.OptimalVoidRotation);

    #endregion

}
