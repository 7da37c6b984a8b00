/*
 * Presents the barcode rendering settings of a selection of PCB text objects for a property panel.
 * These settings are the render mode, full width and height, minimum bar width, margins, font,
 * show-text and inversion. Getters read the first checked object through
 * GetFromFirstObjectChecked, and each IsDefined flag comes from GetIsPropertyValueDefined. Every
 * setter writes through updateStrategy.ExecuteUpdate over DataObjectsUnchecked and then raises
 * change notifications for the edited property and for the ones its value affects. Length setters
 * parse the typed text with lengthFormatter into a queue of values that the update lambda dequeues
 * as it visits each object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

/// <summary>
/// Editor view model bound to PcbTextDataObject selections; the constructor must receive shared
/// data whose UpdateStrategy is already set, because it is read once and kept.
/// </summary>
internal class TextRenderModeViewModel : PropertyViewModelBase<PcbTextDataObject>
{
    /// <summary>
    /// Taken from the shared data in the constructor; every write in this class goes through it so
    /// that changes pass the property id and field name along.
    /// </summary>
    private readonly IUpdateStrategy updateStrategy;
    private readonly PcbPropertiesSharedData propertiesSharedData;
    /// <summary>
    /// Turns stored lengths into display strings and parses display strings back, in the
    /// measurement system of the object passed.
    /// </summary>
    private readonly LengthValueConverter lengthFormatter;
    
    /// <summary>
    /// Holds exactly the two render-mode choices added in the constructor; SelectedMode looks its
    /// result up in this list.
    /// </summary>
    public ObservableCollectionEx<TextRenderModeItemViewModel> Modes { get; } = [];

    public TextRenderModeViewModel(
        IReadOnlyList<PcbTextDataObject> dataObjects,
        LengthValueConverter lengthFormatter,
        PcbPropertiesSharedData propertiesSharedData)
        : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.propertiesSharedData = propertiesSharedData;
        // The list is filled inside a block that suppresses its change events while the two items
        // are added.
        using (Modes.DeclareSuppressChangeEventsBlock())
        {
            Modes.Add(new TextRenderModeItemViewModel(TBarcodeRenderMode.eRenderModeMinSingleBarWidth, Resources.Text_MinSingleBarWidth, this));
            Modes.Add(new TextRenderModeItemViewModel(TBarcodeRenderMode.eRenderModeFullBarCodeWidth, Resources.Text_FullBarCodeWidth, this));
        }
    }

    protected override bool IsVisibleOverride()
    {
        // Visible only when every checked object is barcode text of a kind other than Aztec or QR;
        // Enumerable.All returns true for an empty checked list.
        return DataObjectsChecked.All(
            text => text.TextKind == TTextKind.eBarCode && text.BarCodeKind != TBarcodeKind.eBarCode_Aztec &&
                    text.BarCodeKind != TBarcodeKind.eBarCode_QR);
    }

    public bool ModeIsDefined => GetIsPropertyValueDefined(text => text.BarCodeRenderMode);
    public TextRenderModeItemViewModel SelectedMode
    {
        // Matches the first checked object's mode against the two items; First throws
        // InvalidOperationException if that mode is neither of them.
        get => Modes.First(mode => mode.BarcodeRenderMode == GetFromFirstObjectChecked(f=>f.BarCodeRenderMode));
        set
        {
            // The mode decides which width is editable, so after the write both width strings and
            // both read-only flags are refreshed.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeRenderMode = value.BarcodeRenderMode, PropertyId, "BarCodeRenderMode", true);
            RaisePropertyChanged(nameof(FullWidth));
            RaisePropertyChanged(nameof(FullWidthIsReadOnly));
            RaisePropertyChanged(nameof(MinWidth));
            RaisePropertyChanged(nameof(MinWidthIsReadOnly));
        }
    }

    /// <summary>
    /// For example, if one checked object uses minimum-single-bar mode and another uses full-width
    /// mode, FullWidthIsReadOnly and MinWidthIsReadOnly are both true.
    /// </summary>
    public bool FullWidthIsReadOnly => DataObjectsChecked.Any(
        text => text.BarCodeRenderMode == TBarcodeRenderMode.eRenderModeMinSingleBarWidth);
    public bool MinWidthIsReadOnly => DataObjectsChecked.Any(
        text => text.BarCodeRenderMode == TBarcodeRenderMode.eRenderModeFullBarCodeWidth);
    
    public bool FullWidthIsDefined => GetIsPropertyValueDefined(text => text.BarCodeFullWidth);
    public string FullWidth { get => GetFullWidthString(); set => SetFullWidthString(value); }

    public bool FullHeightIsDefined => GetIsPropertyValueDefined(text => text.BarCodeFullHeight);
    public string FullHeight { get => GetFullHeightString(); set => SetFullHeightString(value); }
    
    public bool MinWidthIsDefined => GetIsPropertyValueDefined(text => text.BarCodeMinWidth);
    public string MinWidth { get => GetMinWidthString(); set => SetMinWidthString(value); }

    public bool HorizontalMarginIsDefined => GetIsPropertyValueDefined(text => text.BarCodeXMargin);
    public string HorizontalMargin { get => GetHorizontalMarginString(); set => SetHorizontalMarginString(value); }
    
    public bool VerticalMarginIsDefined => GetIsPropertyValueDefined(text => text.BarCodeYMargin);
    public string VerticalMargin { get => GetVerticalMarginString(); set => SetVerticalMarginString(value); }

    public FontFamily BarCodeFont
    {
        // Builds a new FontFamily from the first checked object's stored font name on each read.
        get { return new FontFamily(GetFromFirstObjectChecked(f => f.BarCodeFontNameStr)); }
        set
        {
            // Stores the font family's string form as the name on every unchecked object, then
            // refreshes the font and dependent properties.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeFontNameStr = value.ToString(),
                PropertyId, "BarCodeFontName", true);
            RaisePropertyChanged(nameof(BarCodeFont));
            InvokeNotifyDependentProperties();
        }
    }
    
    public bool ShowTextIsDefined => GetIsPropertyValueDefined(text => text.BarCodeShowText);
    public bool ShowText
    {
        get => GetFromFirstObjectChecked(f => f.BarCodeShowText);
        set
        {
            // Writes the same flag to all unchecked objects; the IsDefined flag is raised as well
            // because mixed values become uniform.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeShowText = value,
                PropertyId, "BarCodeShowText", true);
            RaisePropertyChanged(nameof(ShowText));
            RaisePropertyChanged(nameof(ShowTextIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
    
    public bool InvertedIsDefined => GetIsPropertyValueDefined(text => text.BarCodeInverted);
    public bool Inverted
    {
        get => GetFromFirstObjectChecked(f => f.BarCodeInverted);
        set
        {
            // Like ShowText, the IsDefined notification is raised so a mixed state clears after
            // the write.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeInverted = value,
                PropertyId, "BarCodeInverted", true);
            RaisePropertyChanged(nameof(Inverted));
            RaisePropertyChanged(nameof(InvertedIsDefined));
            InvokeNotifyDependentProperties();
        }
    }

    public override string PropAutomationId => "TextRenderMode";

    public override void ReleaseDataObjects() => ReleaseDataObjectsBase();

    public override Guid[] DependentPropertiesIds => [];

    /// <summary>
    /// An empty property name tells WPF bindings that every property of this object changed.
    /// </summary>
    public override void Update() => RaisePropertyChanged(string.Empty);

    /// <summary>
    /// Yields the labels first and then the current formatted length values, so a search can match
    /// typed numbers as well as captions.
    /// </summary>
    protected override IEnumerable<string> GetSearchableStrings()
    {
        yield return Resources.Text_RenderMode;
        yield return Resources.Text_MinSingleBarWidth;
        yield return Resources.Text_FullBarCodeWidth;
        yield return Resources.Text_FullWidth;
        yield return Resources.Text_FullHeight;
        yield return Resources.Text_MinWidth;
        yield return Resources.Text_HorizontalMargin;
        yield return Resources.Text_VerticalMargin;
        yield return Resources.Text_FontName; 
        yield return Resources.Text_Inverted;
        yield return Resources.Text_ShowText;
        yield return FullHeight;
        yield return FullWidth;
        yield return MinWidth;
        yield return VerticalMargin;
        yield return HorizontalMargin;
    }

    private string GetFullWidthString()
    {
        // The length is formatted in the checked object's own measurement system.
        return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeFullWidth, f.MeasurementSystem));
    }
    private void SetFullWidthString(string valueString)
    {
        // Parsing uses the first unchecked object's measurement system, and the objects' current
        // widths are passed so the converter can produce the queue of values to assign.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.BarCodeFullWidth), out var values, out var error))
        {
            // The throw happens before ExecuteUpdate, so a parse error leaves every object
            // unchanged.
            throw new ValidationException(error);
        }
        // Each visited object takes the next queued value, so the queue order must follow
        // DataObjectsUnchecked.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeFullWidth = values.Dequeue(), PropertyId, "BarCodeFullWidth", true);
        // Both width pairs are refreshed here, the same set that SetMinWidthString raises.
        OnPropertyChanged(nameof(MinWidth));
        OnPropertyChanged(nameof(MinWidthIsDefined));
        OnPropertyChanged(nameof(FullWidth));
        OnPropertyChanged(nameof(FullWidthIsDefined));
        InvokeNotifyDependentProperties();
    }

    private string GetFullHeightString()
    {
        return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeFullHeight, f.MeasurementSystem));
    }
    private void SetFullHeightString(string valueString)
    {
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.BarCodeFullHeight), out var values, out var error))
        {
            throw new ValidationException(error);
        }
        // Height is independent of the render mode, so only its own value and IsDefined flag are
        // refreshed.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeFullHeight = values.Dequeue(), PropertyId, "BarCodeFullHeight", true);
        OnPropertyChanged(nameof(FullHeight));
        OnPropertyChanged(nameof(FullHeightIsDefined));
        InvokeNotifyDependentProperties();
    }
    
    private string GetMinWidthString()
    {
        return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeMinWidth, f.MeasurementSystem));
    }
    private void SetMinWidthString(string valueString)
    {
        // Same parse-then-write sequence as the full width, applied to the minimum bar width.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.BarCodeMinWidth), out var values, out var error))
        {
            throw new ValidationException(error);
        }
        // Raises the full-width pair too, keeping both width fields in step after the edit.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeMinWidth = values.Dequeue(), PropertyId, "BarCodeMinWidth", true);
        OnPropertyChanged(nameof(MinWidth));
        OnPropertyChanged(nameof(MinWidthIsDefined));
        OnPropertyChanged(nameof(FullWidth));
        OnPropertyChanged(nameof(FullWidthIsDefined));
        InvokeNotifyDependentProperties();
    }

    private string GetHorizontalMarginString()
    {
        return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeXMargin, f.MeasurementSystem));
    }
    private void SetHorizontalMarginString(string valueString)
    {
        // Horizontal margin follows the same parse, validate and dequeue sequence as the width
        // setters.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.BarCodeXMargin), out var values, out var error))
        {
            throw new ValidationException(error);
        }
        // Margins affect no other property here, so only the margin's own notifications follow.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeXMargin = values.Dequeue(), PropertyId, "BarCodeXMargin", true);
        OnPropertyChanged(nameof(HorizontalMargin));
        OnPropertyChanged(nameof(HorizontalMarginIsDefined));
        InvokeNotifyDependentProperties();
    }

    private string GetVerticalMarginString()
    {
        return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeYMargin, f.MeasurementSystem));
    }
    private void SetVerticalMarginString(string valueString)
    {
        // Parsing the vertical margin against current per-object values yields the queue consumed
        // by the update below.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.BarCodeYMargin), out var values, out var error))
        {
            throw new ValidationException(error);
        }
        // Each unchecked object receives its dequeued vertical margin in list order.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeYMargin = values.Dequeue(), PropertyId, "BarCodeYMargin", true);
        OnPropertyChanged(nameof(VerticalMargin));
        OnPropertyChanged(nameof(VerticalMarginIsDefined));
        InvokeNotifyDependentProperties();
    }
}
