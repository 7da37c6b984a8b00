/*
 * Drives the font-type property of the selected PCB texts. It offers TrueType, Stroke and Barcode,
 * or only the first two for parameter texts, and writes the chosen TTextKind through the shared
 * update strategy. It then swaps in a content view model for the type-specific settings. The
 * constructor and Update both call SetupSelectedMode before SetupSelectedContent, because the
 * content is chosen from selectedMode. Changing SelectedMode also reports analytics, rebuilds the
 * content and raises notifications for this view, its content accessors and the dependent
 * properties listed in DependentPropertyIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Common;
using Melnotro.Controls;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextFontTypeViewModel : PropertyViewModelBase<IPcbTextDataObject>
{
    private readonly IUpdateStrategy updateStrategy;
    private readonly PcbPropertiesSharedData propertiesSharedData;

    private readonly LengthValueConverter lengthFormatter;
    private readonly IAnalyticsService analyticsService;
    /// <summary>
    /// There are two separate instance sets, so an item from one list is never the same object as
    /// an item from the other. SetupSelectedMode picks from whichever list Modes currently returns.
    /// </summary>
    private readonly ObservableCollectionEx<TextFontTypeModeViewModel> textFontModes = new ();
    private readonly ObservableCollectionEx<TextFontTypeModeViewModel> parameterFontModes = new();
    /// <summary>
    /// These are GUIDs of the sibling property view models whose display depends on the text kind,
    /// exposed through DependentPropertiesIds. The array is static, so all instances share it.
    /// </summary>
    private static readonly Guid[] DependentPropertyIds = new[] {typeof(TextSymbologyModeViewModel).GUID, typeof(TextQrSizeModeViewModel).GUID, typeof(TextQrModeViewModel).GUID, typeof(TextRenderModeViewModel).GUID,  typeof(TextBorderModeViewModel).GUID,  typeof(TextWidthViewModel).GUID,  typeof(TextFontHeightViewModel).GUID };

    private TextFontTypeModeViewModel selectedMode;
    private ITextFontTypeContentViewModel contentViewModel;

    public TextFontTypeViewModel(IReadOnlyList<IPcbTextDataObject> dataObjects, LengthValueConverter lengthFormatter, IAnalyticsService analyticsService, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.lengthFormatter = lengthFormatter;
        this.analyticsService = analyticsService;
        this.propertiesSharedData = propertiesSharedData;
        textFontModes.Add(new TextFontTypeModeViewModel(TTextKind.eTT_TrueType, PCB.Views.Properties.Resources.Text_TrueType, this));
        textFontModes.Add(new TextFontTypeModeViewModel(TTextKind.eTT_Stroke, PCB.Views.Properties.Resources.Text_Stroke, this));
        textFontModes.Add(new TextFontTypeModeViewModel(TTextKind.eTT_Barcode, PCB.Views.Properties.Resources.Text_BarCode, this));

        parameterFontModes.Add(new TextFontTypeModeViewModel(TTextKind.eTT_TrueType, PCB.Views.Properties.Resources.Text_TrueType, this));
        parameterFontModes.Add(new TextFontTypeModeViewModel(TTextKind.eTT_Stroke, PCB.Views.Properties.Resources.Text_Stroke, this));
        SetupSelectedMode();
        SetupSelectedContent();
    }

    /// <summary>
    /// The short list is used unless every checked object is IPcbTextDataObjectEx with IsParameter
    /// false. For example, take three checked texts: two have IsParameter false and one is a plain
    /// IPcbTextDataObject. The cast yields null, null == false is false, All fails, and only
    /// TrueType and Stroke are offered.
    /// </summary>
    public ObservableCollectionEx<TextFontTypeModeViewModel> Modes => !DataObjectsChecked.All(text => ((text as IPcbTextDataObjectEx)?.IsParameter) == false) ? parameterFontModes : textFontModes;

    public override string PropAutomationId => "TextFontType";

    public bool ModeIsDefined => GetIsPropertyValueDefined(text => text.TextKind);

    public TextTrueTypeViewModel TextTrueTypeViewModel => contentViewModel as TextTrueTypeViewModel;

    public TextStrokeTypeViewModel TextStrokeTypeViewModel => contentViewModel as TextStrokeTypeViewModel;

    public TextFontTypeModeViewModel SelectedMode
    {
        get => selectedMode;
        set
        {
            selectedMode = value;
            // The field is assigned first because the lambda reads selectedMode rather than value.
            // The write covers all unchecked objects and is tagged with PropertyId, the same id
            // Update checks with IsUpdatingProperty.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text =>
                text.TextKind = selectedMode.TextKind, PropertyId, nameof(IPcbTextDataObject.TextKind));

            analyticsService.ReportPropertyValueChangedNewWorkflow(propertiesSharedData.CurrentScope, AnalyticsConstants.GetAnalyticStringWithValue(nameof(IPcbTextDataObject.TextKind), AnalyticsConstants.TextKindValues[value.TextKind]));
            // The content is rebuilt before the notifications, so bindings that re-read
            // TextTrueTypeViewModel or TextStrokeTypeViewModel get the new instance.
            SetupSelectedContent();
            RaisePropertyChanged(nameof(SelectedMode));
            RaisePropertyChanged(nameof(ModeIsDefined));
            RaisePropertyChanged(nameof(TextTrueTypeViewModel));
            RaisePropertyChanged(nameof(TextStrokeTypeViewModel));
            InvokeNotifyDependentProperties();
        }
    }

    public override void ReleaseDataObjects()
    {
        // The content view model holds the same data objects, so it is released before the base
        // release.
        contentViewModel?.ReleaseDataObjects();
        ReleaseDataObjectsBase();
    }

    public override Guid[] DependentPropertiesIds => DependentPropertyIds;

    public override void Update()
    {
        // While this property's own update is in progress, rebuilding would replace selectedMode
        // and the content mid-write, so the refresh is skipped.
        if (updateStrategy.IsUpdatingProperty(PropertyId))
        {
            return;
        }
        SetupSelectedMode();
        SetupSelectedContent();
        // An empty property name tells WPF bindings that every property of this object may have
        // changed.
        RaisePropertyChanged(string.Empty);
    }

    protected override IEnumerable<string> GetSearchableStrings()
    {
        if (contentViewModel == null)
        {
            // The same list choice as Modes applies: the mode names alone, or followed by the
            // content's strings when a content view model exists.
            return !DataObjectsChecked.All(text => ((text as IPcbTextDataObjectEx)?.IsParameter) == false) ? parameterFontModes.Select(text => text.Name): textFontModes.Select(text => text.Name);
        }
        
        return !DataObjectsChecked.All(text => ((text as IPcbTextDataObjectEx)?.IsParameter) == false) ? parameterFontModes.Select(text => text.Name).Concat(contentViewModel.GetSearchableStrings()) : textFontModes.Select(text => text.Name).Concat(contentViewModel.GetSearchableStrings());
    }

    private void SetupSelectedMode()
    {
        // When TextKind differs among the objects, the selection is null. Otherwise the first
        // object's kind is matched in the current list. A barcode text under the parameter list
        // finds no match and also gives null.
        selectedMode = ModeIsDefined ? Modes.FirstOrDefault(text => text.TextKind == FirstObjectUnchecked.TextKind) : null;
    }

    private void SetupSelectedContent()
    {
        // Barcode has no type-specific settings view, so no content is created and both content
        // accessors return null.
        if (selectedMode == null || selectedMode.TextKind == TTextKind.eTT_Barcode)
        {
            contentViewModel = null;
            return;
        }

        if (selectedMode.TextKind == TTextKind.eTT_TrueType)
        {
            contentViewModel = new TextTrueTypeViewModel(DataObjectsUnchecked, this, lengthFormatter, propertiesSharedData);
            return;
        }

        // Only eTT_Stroke remains among the offered modes at this point, so it gets the stroke
        // settings.
        contentViewModel = new TextStrokeTypeViewModel(DataObjectsUnchecked, this, lengthFormatter, propertiesSharedData);
    }
}
