/*
 * Edits the stroke-specific settings of the selected PCB texts: stroke width, stroke font style
 * and, for texts exposing IPcbTextDataObjectEx, horizontal and vertical justification.
 * TextFontTypeViewModel creates it when Stroke is selected and passes itself as Owner. Each setter
 * writes through the shared update strategy under Owner.PropertyId, the id Owner.Update checks
 * before refreshing. It then raises its own change notification and calls
 * Owner.InvokeNotifyDependentProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels;

internal class TextStrokeTypeViewModel : ViewModelBase<IPcbTextDataObject>, ITextFontTypeContentViewModel
{
    private readonly IUpdateStrategy updateStrategy;
    private readonly LengthValueConverter lengthFormatter;
    private readonly PcbPropertiesSharedData propertiesSharedData;

    public TextStrokeTypeViewModel(IReadOnlyList<IPcbTextDataObject> dataObjects, TextFontTypeViewModel owner, LengthValueConverter lengthFormatter, PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
    {
        this.lengthFormatter = lengthFormatter;
        updateStrategy = propertiesSharedData.UpdateStrategy;
        this.propertiesSharedData = propertiesSharedData;
        Owner = owner;
        FontStyles = new ObservableCollectionEx<TextStrokeFontItemViewModel>();
        FontStyles.Add(new TextStrokeFontItemViewModel(StrokeFontStyle.Default, PCB.Views.Properties.Resources.Text_Default, owner));
        FontStyles.Add(new TextStrokeFontItemViewModel(StrokeFontStyle.SansSerif, PCB.Views.Properties.Resources.Text_SansSerif, owner));
        FontStyles.Add(new TextStrokeFontItemViewModel(StrokeFontStyle.Serif, PCB.Views.Properties.Resources.Text_Serif, owner));

        // This is fixed at construction and is true only when every checked object is
        // IPcbTextDataObjectEx; an empty selection also passes All. It controls whether the
        // justification label is searchable.
        HasJustification = DataObjectsChecked.All(text => text is IPcbTextDataObjectEx);
    }

    public bool StrokeWidthIsDefined => GetIsPropertyValueDefined(text => text.Width);

    public bool StrokeWidthIsLocked => propertiesSharedData.IsLockPrimitive;

    public string StrokeWidth
    {
        get => GetStrokeWidthString();
        set => SetStrokeWidthString(value);
    }

    public bool SelectedFontStyleIsDefined => GetIsPropertyValueDefined(text => text.StrokeFontStyle);

    public TextStrokeFontItemViewModel SelectedFontStyle
    {
        get
        {
            // The style is read from the first checked object. If that style is not one of the
            // three listed entries, the getter returns null.
            var pcbStyle = GetFromFirstObjectChecked(f => f.StrokeFontStyle);
            return FontStyles.FirstOrDefault(style => style.Style == pcbStyle);
        }
        set
        {
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.StrokeFontStyle = value.Style, Owner.PropertyId, nameof(IPcbTextDataObject.StrokeFontStyle));
            RaisePropertyChanged(nameof(SelectedFontStyle));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public ObservableCollectionEx<TextStrokeFontItemViewModel> FontStyles { get; }

    public bool HasJustification { get; }

    /// <summary>
    /// Justification is stored inside MultilineTextAutoPosition, so each axis is decoded from it
    /// separately.
    /// </summary>
    public AlignmentHorizontal TextAlignmentHorizontal
    {
        get
        {
            if (!DataObjectsValid)
            {
                return default;
            }
            if (FirstObjectUnchecked is not IPcbTextDataObjectEx f)
            {
                return default;
            }
            // The position is read only for snapped, inverted or multiline texts. A plain
            // single-line text reports Left here and Bottom in the vertical getter.
            if (f.AdvanceSnapping || f.Inverted || f.IsMultiline)
            {
                return MapAlignmentToJustification.GetAlignmentHorizontal(f.MultilineTextAutoPosition);
            }
            if (!f.AdvanceSnapping && !f.Inverted)
            {
                return AlignmentHorizontal.Left;
            }
            return default;
        }
        set
        {
            // When no object can hold justification there is nothing to write, so no update is
            // started.
            if (DataObjectsUnchecked.All(text => text is not IPcbTextDataObjectEx))
            {
                return;
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text =>
            {
                if (text is not IPcbTextDataObjectEx textEx)
                {
                    return;
                }
                // Each object keeps its own current vertical part and only the horizontal part is
                // replaced. For example, a text at top-right set to Left keeps Top and gets Left.
                // Non-extended objects in a mixed selection are skipped above.
                textEx.MultilineTextAutoPosition = MapAlignmentToJustification.GetJustification(MapAlignmentToJustification.GetAlignmentVertical(textEx.MultilineTextAutoPosition), value);
            }, Owner.PropertyId, nameof(IPcbTextDataObjectEx.MultilineTextAutoPosition));
            RaisePropertyChanged(nameof(TextAlignmentHorizontal));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public AlignmentVertical TextAlignmentVertical
    {
        get
        {
            if (!DataObjectsValid)
            {
                return default;
            }
            if (FirstObjectUnchecked is not IPcbTextDataObjectEx f)
            {
                return default;
            }
            if (f.AdvanceSnapping || f.Inverted || f.IsMultiline)
            {
                return MapAlignmentToJustification.GetAlignmentVertical(f.MultilineTextAutoPosition);
            }
            if (!f.AdvanceSnapping && !f.Inverted)
            {
                return AlignmentVertical.Bottom;
            }
            return AlignmentVertical.Bottom;
        }
        set
        {
            if (DataObjectsUnchecked.All(text => text is not IPcbTextDataObjectEx))
            {
                return;
            }

            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text =>
            {
                if (text is not IPcbTextDataObjectEx textEx)
                {
                    return;
                }
                // This mirrors the horizontal setter: the object's existing horizontal part is
                // kept and the new vertical value is combined with it.
                textEx.MultilineTextAutoPosition = MapAlignmentToJustification.GetJustification(value, MapAlignmentToJustification.GetAlignmentHorizontal(textEx.MultilineTextAutoPosition));
            }, Owner.PropertyId, nameof(IPcbTextDataObjectEx.MultilineTextAutoPosition));
            RaisePropertyChanged(nameof(TextAlignmentVertical));
            Owner.InvokeNotifyDependentProperties();
        }
    }

    public TextFontTypeViewModel Owner { get; }

    public void ReleaseDataObjects()
    {
        ReleaseDataObjectsBase();
    }

    public IEnumerable<string> GetSearchableStrings()
    {
        // The label is offered only when every checked text supports justification, matching
        // HasJustification.
        if (HasJustification)
        {
            yield return PCB.Views.Properties.Resources.Text_Justification;
        }

        yield return PCB.Views.Properties.Resources.Text_StrokeWidth;
        yield return StrokeWidth;
        yield return PCB.Views.Properties.Resources.Text_Font;
        yield return SelectedFontStyle.Name;
    }

    /// <summary>
    /// The first checked object's width is formatted in that object's own measurement system.
    /// </summary>
    private string GetStrokeWidthString() => GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.Width, f.MeasurementSystem));

    private void SetStrokeWidthString(string valueString)
    {
        // The entered text is parsed against the first object's measurement system and the current
        // widths of all unchecked objects, producing a queue of values. On failure the
        // ValidationException carries the converter's message, and no object is changed.
        if (!lengthFormatter.TryConvertBack(valueString, FirstObjectUnchecked.MeasurementSystem,
                GetDataObjectsValuesUnchecked(t => t.Width), out var values, out string errorMessage))
        {
            throw new ValidationException(errorMessage);
        }

        // Each object takes the next queued value, so the queue is consumed in the order the
        // update strategy visits DataObjectsUnchecked.
        updateStrategy.ExecuteUpdate(DataObjectsUnchecked, p => p.Width = values.Dequeue(), Owner.PropertyId, nameof(IPcbTextDataObject.Width));

        OnPropertyChanged(nameof(StrokeWidth));
        // After the write the widths may now agree or differ, so the defined flag is refreshed
        // along with the value.
        OnPropertyChanged(nameof(StrokeWidthIsDefined));
        Owner.InvokeNotifyDependentProperties();
    }
}
