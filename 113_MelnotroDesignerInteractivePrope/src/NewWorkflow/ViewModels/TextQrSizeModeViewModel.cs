/*
 * Backs the property panel section for QR and DataMatrix barcode texts: render mode, full width,
 * minimum pixel width, margins, font, and the show-text and inverted flags. Getters read values
 * from the checked data objects through base-class helpers and format lengths with the injected
 * LengthValueConverter. Setters parse the input, write it to every unchecked object through the
 * shared update strategy, then raise change notifications for the edited property and for
 * properties whose state it affects. The Modes list is filled once in the constructor, and
 * SelectedMode maps the objects' render mode onto it.
 */
using Melnotro.Common.Wpf;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow;
using RT_PCB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels
{
    class TextQrSizeModeViewModel : PropertyViewModelBase<PcbTextDataObject>
    {
        /// <summary>
        /// Taken from the shared data in the constructor; every setter sends its writes through it
        /// together with this view model's PropertyId.
        /// </summary>
        private readonly IUpdateStrategy updateStrategy;
        private readonly PcbPropertiesSharedData propertiesSharedData;
        private readonly LengthValueConverter lengthFormatter;

        /// <summary>
        /// Fixed list of the two render modes offered for selection; SelectedMode always returns
        /// one of these instances rather than creating a new one.
        /// </summary>
        public ObservableCollectionEx<TextQrSizeModeItemViewModel> Modes { get; } = new ObservableCollectionEx<TextQrSizeModeItemViewModel>();

        public TextQrSizeModeViewModel(IReadOnlyList<PcbTextDataObject> dataObjects,
                                        LengthValueConverter lengthFormatter,
                                        PcbPropertiesSharedData propertiesSharedData) : base(dataObjects)
        {
            this.lengthFormatter = lengthFormatter;
            updateStrategy = propertiesSharedData.UpdateStrategy;
            this.propertiesSharedData = propertiesSharedData;

            // Both items are added inside the block returned by DeclareSuppressChangeEventsBlock,
            // and the using disposes that block once the list is filled.
            using (Modes.DeclareSuppressChangeEventsBlock())
            {
                Modes.Add(new TextQrSizeModeItemViewModel(TBarcodeRenderMode.brmByPixelWidth, Resources.Text_ByPixelWidth, this));
                Modes.Add(new TextQrSizeModeItemViewModel(TBarcodeRenderMode.brmByFullWidth, Resources.Text_ByFullWidth, this));
            }
        }

        protected override bool IsVisibleOverride()
        {
            // Visible only when every checked object is a QR or DataMatrix barcode and the helper
            // allows QR mode properties. With no checked objects, All returns true, so visibility
            // then depends on the helper alone.
            return DataObjectsChecked.All(text => text.TextKind == TTextKind.tkBarCode
                                                  && (text.BarCodeKind == TBarcodeKind.bkQR || text.BarCodeKind == TBarcodeKind.bkDataMatrix))
                   && PcbHelper.CanShowQrModeProperties();
        }

        public bool ModeIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeRenderMode);
        }

        public TextQrSizeModeItemViewModel SelectedMode
        {
            // Looks up the first checked object's render mode in Modes. A mode other than
            // by-pixel-width or by-full-width has no entry there, and First then throws
            // InvalidOperationException.
            get => Modes.First(mode => mode.BarcodeRenderMode == GetFromFirstObjectChecked(f => f.BarCodeRenderMode));

            set
            {
                // Writes the new mode to every unchecked object. The width values and their
                // read-only flags are raised again afterwards because the read-only state is
                // computed from the render mode.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text => text.BarCodeRenderMode = value.BarcodeRenderMode,
                                             PropertyId,
                                             nameof(PcbTextDataObject.BarCodeRenderMode));
                RaisePropertyChanged(nameof(FullWidth));
                RaisePropertyChanged(nameof(FullWidthIsReadOnly));
                RaisePropertyChanged(nameof(PixelWidth));
                RaisePropertyChanged(nameof(PixelWidthIsReadOnly));
            }
        }

        public bool FullWidthIsReadOnly
        {
            // True when any checked object uses by-pixel-width mode. For example, a selection of
            // one by-pixel-width text and one by-full-width text makes both this and
            // PixelWidthIsReadOnly true, so neither width can be edited.
            get => DataObjectsChecked.Any(text => text.BarCodeRenderMode == TBarcodeRenderMode.brmByPixelWidth);
        }

        public bool PixelWidthIsReadOnly
        {
            get => DataObjectsChecked.Any(text => text.BarCodeRenderMode == TBarcodeRenderMode.brmByFullWidth);
        }

        public bool FullWidthIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeFullWidth);
        }
        public string FullWidth
        {
            get => GetFullWidthString();
            set => SetFullWidthString(value);
        }

        public bool PixelWidthIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeMinPixelSize);
        }
        public string PixelWidth
        {
            get => GetPixelWidthString();
            set => SetPixelWidthString(value);
        }

        public bool HorizontalMarginIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeXMargin);
        }

        public string HorizontalMargin
        {
            get => GetHorizontalMarginString();
            set => SetHorizontalMarginString(value);
        }

        public bool VerticalMarginIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeYMargin);
        }

        public string VerticalMargin
        {
            get => GetVerticalMarginString();
            set => SetVerticalMarginString(value);
        }

        public FontFamily BarCodeFont
        {
            // Creates a new FontFamily from the stored font name string on every read.
            get => new FontFamily(GetFromFirstObjectChecked(f => f.BarCodeFontNameStr));
            set
            {
                // Stores the string form of the chosen family in BarCodeFontNameStr, while the
                // change is reported to the update strategy under the BarCodeFontName name.
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text => text.BarCodeFontNameStr = value.ToString(),
                                             PropertyId,
                                             nameof(PcbTextDataObject.BarCodeFontName));
                RaisePropertyChanged(nameof(BarCodeFont));
                InvokeNotifyDependentProperties();
            }
        }

        public bool ShowTextIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeShowText);
        }

        public bool ShowText
        {
            get => GetFromFirstObjectChecked(f => f.BarCodeShowText);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text => text.BarCodeShowText = value,
                                             PropertyId,
                                             nameof(PcbTextDataObject.BarCodeShowText));
                RaisePropertyChanged(nameof(ShowText));
                // The IsDefined flag is raised along with the value because both are computed from
                // the same BarCodeShowText field.
                RaisePropertyChanged(nameof(ShowTextIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public bool InvertedIsDefined
        {
            get => GetIsPropertyValueDefined(text => text.BarCodeInverted);
        }

        public bool Inverted
        {
            get => GetFromFirstObjectChecked(f => f.BarCodeInverted);
            set
            {
                updateStrategy.ExecuteUpdate(DataObjectsUnchecked,
                                             text => text.BarCodeInverted = value,
                                             PropertyId,
                                             nameof(PcbTextDataObject.BarCodeInverted));
                RaisePropertyChanged(nameof(Inverted));
                // The IsDefined flag is raised along with the value because both are computed from
                // the same BarCodeInverted field.
                RaisePropertyChanged(nameof(InvertedIsDefined));
                InvokeNotifyDependentProperties();
            }
        }

        public override string PropAutomationId => "TextSizeMode";

        public override void ReleaseDataObjects()
        {
            ReleaseDataObjectsBase();
        }

        /// <summary>
        /// Empty array: no other property ids are reported as depending on this one.
        /// </summary>
        public override Guid[] DependentPropertiesIds => [];

        public override void Update()
        {
            // An empty property name tells WPF bindings that every property of this object has
            // changed, so all values and IsDefined flags are read again.
            RaisePropertyChanged(string.Empty);
        }

        protected override IEnumerable<string> GetSearchableStrings()
        {
            yield return Resources.Text_SizeMode;
            yield return Resources.Text_RenderMode;
            yield return Resources.Text_ByPixelWidth;
            yield return Resources.Text_ByFullWidth;
            yield return Resources.Text_FullWidth;
            yield return Resources.Text_PixelWidth;
            yield return Resources.Text_HorizontalMargin;
            yield return Resources.Text_VerticalMargin;
            yield return Resources.Text_FontName;
            yield return Resources.Text_ShowText;
            yield return Resources.Text_Inverted;
            // The current formatted values follow the labels, so a search can also match the text
            // the fields display. Each getter runs only when enumeration reaches it.
            yield return FullWidth;
            yield return PixelWidth;
            yield return VerticalMargin;
            yield return HorizontalMargin;
        }

        private string GetFullWidthString()
        {
            // Converts the stored integer width to display text in that object's own measurement
            // system.
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeFullWidth, f.MeasurementSystem));
        }
        private void SetFullWidthString(string valueString)
        {
            //need to validate inputs, check for incorrect value and throw exception
            if (!lengthFormatter.TryConvertBack(valueString,
                                                   FirstObjectUnchecked.MeasurementSystem,
                                                   GetDataObjectsValuesUnchecked(t => t.BarCodeFullWidth),
                                                   out Queue<int> values,
                                                   out string errorString))
            {
                // A failed conversion throws with the converter's message before ExecuteUpdate
                // runs, so this method writes nothing on invalid input.
                throw new ValidationException(errorString);
            }

            // TryConvertBack received the current widths of the unchecked objects and returned a
            // queue of new values. Each call of the lambda dequeues one value, so the queue must
            // hold one value per object written, and the values are assigned in the order the
            // lambda is called.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeFullWidth = values.Dequeue(), PropertyId, nameof(PcbTextDataObject.BarCodeFullWidth));
            // Both the pixel-width and full-width notifications are raised, so both width fields
            // refresh when either one is edited.
            OnPropertyChanged(nameof(PixelWidth));
            OnPropertyChanged(nameof(PixelWidthIsDefined));
            OnPropertyChanged(nameof(FullWidth));
            OnPropertyChanged(nameof(FullWidthIsDefined));
            InvokeNotifyDependentProperties();
        }

        private string GetPixelWidthString()
        {
            return GetFromFirstObjectChecked(f => (string)lengthFormatter.Convert(f.BarCodeMinPixelSize, f.MeasurementSystem));
        }
        private void SetPixelWidthString(string valueString)
        {
            //need to validate inputs, check for incorrect value and throw exception
            if (!lengthFormatter.TryConvertBack(valueString,
                                                   FirstObjectUnchecked.MeasurementSystem,
                                                   GetDataObjectsValuesUnchecked(t => t.BarCodeMinPixelSize),
                                                   out Queue<int> values,
                                                   out string errorString))
            {
                throw new ValidationException(errorString);
            }

            // Uses the same one-value-per-object dequeue as the full-width setter. The text was
            // parsed using the first unchecked object's measurement system for every object.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeMinPixelSize = values.Dequeue(), PropertyId, nameof(PcbTextDataObject.BarCodeMinPixelSize));

            OnPropertyChanged(nameof(PixelWidth));
            OnPropertyChanged(nameof(PixelWidthIsDefined));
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
            //need to validate inputs, check for incorrect value and throw exception
            if (!lengthFormatter.TryConvertBack(valueString,
                                                   FirstObjectUnchecked.MeasurementSystem,
                                                   GetDataObjectsValuesUnchecked(t => t.BarCodeXMargin),
                                                   out Queue<int> values,
                                                   out string errorString))
            {
                throw new ValidationException(errorString);
            }

            // The margin setters refresh only their own value and IsDefined flag, whereas the
            // width setters refresh both widths.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeXMargin = values.Dequeue(), PropertyId, nameof(PcbTextDataObject.BarCodeXMargin));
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
            //need to validate inputs, check for incorrect value and throw exception
            if (!lengthFormatter.TryConvertBack(valueString,
                                                   FirstObjectUnchecked.MeasurementSystem,
                                                   GetDataObjectsValuesUnchecked(t => t.BarCodeYMargin),
                                                   out Queue<int> values,
                                                   out string errorString))
            {
                throw new ValidationException(errorString);
            }

            // Uses the same queue pattern, dequeuing one converted value for each object written.
            updateStrategy.ExecuteUpdate(DataObjectsUnchecked, text => text.BarCodeYMargin = values.Dequeue(), PropertyId, nameof(PcbTextDataObject.BarCodeYMargin));
            OnPropertyChanged(nameof(VerticalMargin));
            OnPropertyChanged(nameof(VerticalMarginIsDefined));
            InvokeNotifyDependentProperties();
        }
    }
}
