/*
 * Presents the shared properties of a selection of PCB text objects to an interactive property
 * panel and writes edits back to them. Nearly every property reads through the base class's
 * GetDataObjectPropertyValue and returns a default when no data objects are attached. It writes
 * through SetDataObjectPropertyValue and then raises a change notification, with a per-property
 * flag guarding against nested assignment. Assigning Text first recomputes QR and DataMatrix
 * availability, which may switch the text kind back to TrueType. Both alignment properties are
 * views onto MultilineTextAutoPosition, and placing mode redirects justification writes and
 * repositions the object around BeginUpdate and EndUpdate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using TTextKind = RT_PCB.TTextKind;
using TBarcodeKind = RT_PCB.TBarcodeKind;
using TBarcodeRenderMode = RT_PCB.TBarcodeRenderMode;
using TTextBorderSpaceType = RT_PCB.TTextBorderSpaceType;

using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Views.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Contracts;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.Properties;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// View model for one or more selected text primitives, built on the PCB primitive base and
    /// exposing the navigation and text contracts. DataObjects holds the selection as
    /// PcbTextDataObject items. FirstObject speaks for the whole selection wherever a single object
    /// must decide, such as the help topic, the board used for DataMatrix checks and the
    /// placing-mode justification push.
    /// </summary>
    [WarmUp]
    public class PcbTextViewModel : PcbPrimitiveViewModel, INavigableViewModel, ITextViewModel
    {
        /// <summary>
        /// Keeps its own reference to the navigation service for NavigateToProperty. Both QR and
        /// DataMatrix start as available, the same state OnTextChanging sets for null or empty
        /// text.
        /// </summary>
        public PcbTextViewModel(INavigationPcbService navigationPcbService) : base(navigationPcbService)
        {
            this.navigationPcbService = navigationPcbService;
            IsQrEnabled = true;
            IsDataMatrixEnabled = true;
        }

        /// <summary>
        /// Builds a new list on each call, naming the location behavior and the text behavior as
        /// the behaviors attached to this view model.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> { typeof(LocationBehavior), typeof(PcbTextBehavior) };
        }

        /// <summary>
        /// Supplies the drop-down choices for a property, chosen by its name, and some lists depend
        /// on the selection or on product features. For TextKind, a selection where every object is
        /// a parameter (and the view is neither placing nor in a library) gets TrueType and
        /// Stroke_Font only, while any other selection also gets BarCode. Names without a case here
        /// fall through to the base implementation.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch (prop.Name)
            {
                case nameof(FontName):
                case nameof(BarCodeFontName):
                    // Both font properties offer the same list of fonts installed on the machine.
                    return FontNameWrapperHelper.GetInstalledFonts();
                case nameof(TextAlignmentHorizontal):
                    return TextAlignmentHorizontalPossibleValues;
                case nameof(TextAlignmentVertical):
                    return TextAlignmentVerticalPossibleValues;
                case nameof(TextKind):
                {
                    var textKinds = new List<object> { TTextKind.TrueType, TTextKind.Stroke_Font };
                    // IsAllObjectsIsParameters is false while placing or in a PCB library, so
                    // BarCode is offered there even when the text objects are parameters.
                    if (!IsAllObjectsIsParameters)
                    {
                        textKinds.Add(TTextKind.BarCode);
                    }
                    return textKinds;
                }
                case nameof(BarCodeKind):
                {
                    var barCodeKinds = new List<object> { TBarcodeKind.Code39, TBarcodeKind.Code128 };
                    // Two-dimensional symbologies are added only when the product reports the QR
                    // code feature; otherwise the list holds just the two linear kinds.
                    if (IsQrFeatureEnabled)
                    {
                        barCodeKinds.Add(TBarcodeKind.QR);
                        barCodeKinds.Add(TBarcodeKind.DataMatrix);
                    }
                    return barCodeKinds;
                }
                case nameof(PcbBarCodeKind):
                {
                    // With the QR feature off this list stays empty, so no PcbBarCodeKind choices
                    // are offered at all; with it on, the order is Linear, QrCode, DataMatrix.
                    var pcbBarCodeKinds = new List<object>();
                    if (IsQrFeatureEnabled)
                    {
                        pcbBarCodeKinds.Add(PcbBarCodeKind.Linear);
                        pcbBarCodeKinds.Add(PcbBarCodeKind.QrCode);
                        pcbBarCodeKinds.Add(PcbBarCodeKind.DataMatrix);
                    }
                    return pcbBarCodeKinds;
                }
                case nameof(IsMultiline):
                    return IsMultilinePossibleValues;
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        #region ITextViewModel
        /// <summary>
        /// These interface flags are plain auto-properties: setting one raises no change
        /// notification and writes nothing to the data objects.
        /// </summary>
        public bool TrueTypeSettingsFont { get; set; }

        public bool TrueTypeSettingsMultiline { get; set; }

        public bool SettingsBorder { get; set; }

        public bool StrokeSettingsFont { get; set; }

        public bool StrokeSettingsMultiline { get; set; }

        public bool BarCodeType { get; set; }

        public bool BarCodeSettings { get; set; }

        public bool BarCodeSymbology { get; set; }

        public bool QRCodeSettingsType { get; set; }

        public bool SimpleTextSettings { get; set; }

        public bool AdvancedTextSettings { get; set; }

        public bool AllParameterTextSettings { get; set; }

        public bool NotAllParameterTextSettings { get; set; }

        public bool NoParameterTextSettings { get; set; }

        #endregion
        #region Model properties

        /// <summary>
        /// Both alignment properties are computed from MultilineTextAutoPosition, so their bindings
        /// must be told to re-read after it changes, or the panel would keep showing the old
        /// alignment. The MultilineTextAutoPosition setter calls this after its guarded write.
        /// </summary>
        private void OnMultilineTextAutoPositionChanged()
        {
            //Notify all dependent properties to update their bindings
            OnPropertyChanged("TextAlignmentHorizontal");
            OnPropertyChanged("TextAlignmentVertical");
        }

        #endregion
        #region Horizontal and Vertical Alignments
        /// <summary>
        /// Static choice lists, shared by every instance and handed out by
        /// GetPropertyPossibleValues; the order here is the order in which the choices appear.
        /// </summary>
        private static readonly object[] TextAlignmentHorizontalPossibleValues = new object[] { AlignmentHorizontal.Left, AlignmentHorizontal.Center, AlignmentHorizontal.Right };
        private static readonly object[] TextAlignmentVerticalPossibleValues = new object[] { AlignmentVertical.Top, AlignmentVertical.Center, AlignmentVertical.Bottom };
        /// <summary>
        /// Offers false before true as the IsMultiline choices.
        /// </summary>
        private static readonly object[] IsMultilinePossibleValues = { false, true };

        /// <summary>
        /// Horizontal half of the text justification as shown in the panel. When advanced snapping,
        /// inversion or multiline is on, it is read from MultilineTextAutoPosition. With all three
        /// off, the getter reports Left whatever justification is stored.
        /// </summary>
        public AlignmentHorizontal TextAlignmentHorizontal
        {
            get
            {
                // Any one of the three flags is enough to expose the stored justification.
                if (AdvanceSnapping || Inverted || IsMultiline)
                {
                    return MapAlignmentToJustification.GetAlignmentHorizontal(MultilineTextAutoPosition);
                }
                else if (!AdvanceSnapping && !Inverted)
                {
                    return AlignmentHorizontal.Left;
                }
                return default(AlignmentHorizontal);
            }
            // Writes a new justification that keeps the current vertical part and replaces the
            // horizontal one. For example, a stored Top and Left with a new value of Right gives
            // the justification for Top and Right. The write happens whatever the three flags are,
            // and it goes through MultilineTextAutoPosition, so both alignments are notified
            // again.
            set
            {
                MultilineTextAutoPosition = MapAlignmentToJustification.GetJustification(
                    MapAlignmentToJustification.GetAlignmentVertical(MultilineTextAutoPosition),
                    value);
            }
        }

        /// <summary>
        /// Vertical half of the text justification. With advanced snapping, inversion or multiline
        /// on, it comes from MultilineTextAutoPosition; otherwise the getter reports Bottom.
        /// </summary>
        public AlignmentVertical TextAlignmentVertical
        {
            get
            {
                if (AdvanceSnapping || Inverted || IsMultiline)
                {
                    return MapAlignmentToJustification.GetAlignmentVertical(MultilineTextAutoPosition);
                }
                else if (!AdvanceSnapping)
                {
                    if (!Inverted)
                    {
                        return AlignmentVertical.Bottom;
                    }
                }
                return AlignmentVertical.Bottom;
            }
            // Mirrors the horizontal setter: it keeps the stored horizontal part, replaces the
            // vertical one and stores the combined justification through
            // MultilineTextAutoPosition.
            set
            {
                MultilineTextAutoPosition = MapAlignmentToJustification.GetJustification(
                    value,
                    MapAlignmentToJustification.GetAlignmentHorizontal(MultilineTextAutoPosition));
            }
        }
        #endregion

        #region Special strings

        /// <summary>
        /// Special strings come from the first data object only. With no data objects the value is
        /// null, not an empty sequence, so consumers must allow for null.
        /// </summary>
        public IEnumerable<string> SpecialStrins => HasDataObjects ? DataObjects.First().SpecialStrins : null;

        private ICommand addSpecialStringCommand;
        /// <summary>
        /// Created on first access and cached, so every binding receives the same command instance.
        /// </summary>
        public ICommand AddSpecialStringCommand => addSpecialStringCommand ?? (addSpecialStringCommand = new RelayCommand<string>(OnAddSpecialString));

        /// <summary>
        /// Inserts a chosen special string, wrapped in single quotes, at the editor caret and moves
        /// the caret past it. Example: with Text ab, the caret at 1 and the choice X, the three
        /// characters 'X' are inserted to give a'X'b, and the caret lands at 1 + 3 = 4. A null or
        /// empty choice is ignored and changes nothing.
        /// </summary>
        private void OnAddSpecialString(string specialString)
        {
            if (string.IsNullOrEmpty(specialString))
            {
                return;
            }
            specialString = FormatSpecialString(specialString);
            // Collapses the selection first, so the insertion replaces nothing and no range is
            // left selected afterwards.
            TextSelectionLength = 0;
            // The insert position is captured before Text is assigned, so the caret is computed
            // from where the string went even if the text change moves the selection.
            // TextSelectionStart must lie between 0 and the text length, because string.Insert
            // throws otherwise.
            int specialStringPosition = TextSelectionStart;
            // Null or empty text is replaced outright by the quoted string. The assignment goes
            // through the Text setter, so OnTextChanging runs on the new value and may switch the
            // text kind.
            Text = string.IsNullOrEmpty(Text) ? specialString : Text.Insert(TextSelectionStart, specialString);
            // Requests focus back for the editor before the caret is moved; the special-strings
            // list is closed last.
            TextIsFocused = true;
            TextSelectionStart = specialStringPosition + specialString.Length;
            IsOpenSpecialStrings = false;
        }

        /// <summary>
        /// Wraps the choice in single quotes, so X becomes 'X', three characters long;
        /// OnAddSpecialString adds this length to the caret.
        /// </summary>
        private string FormatSpecialString(string specialString)
        {
            return $"'{specialString}'";
        }

        /// <summary>
        /// Caret position in the text editor, in characters. PropertyChanged is raised only when
        /// the value actually changes.
        /// </summary>
        private int textSelectionStart;
        public int TextSelectionStart
        {
            get => textSelectionStart;
            set
            {
                if (textSelectionStart != value)
                {
                    textSelectionStart = value;
                    OnPropertyChanged(nameof(TextSelectionStart));
                }
            }
        }

        /// <summary>
        /// Length of the selected range in the text editor; OnAddSpecialString sets it to zero
        /// before inserting.
        /// </summary>
        private int textSelectionLength;
        public int TextSelectionLength
        {
            get => textSelectionLength;
            set
            {
                if (textSelectionLength != value)
                {
                    textSelectionLength = value;
                    OnPropertyChanged(nameof(TextSelectionLength));
                }
            }
        }

        /// <summary>
        /// Focus flag for the text editor, notified only on change. ShowSpecialStringForm clears it
        /// and OnAddSpecialString sets it again.
        /// </summary>
        private bool textIsFocused;
        public bool TextIsFocused
        {
            get => textIsFocused;
            set
            {
                if (value == textIsFocused)
                {
                    return;
                }
                textIsFocused = value;
                OnPropertyChanged(nameof(TextIsFocused));
            }
        }

        /// <summary>
        /// Open state of the special-strings list, notified only on change; OnAddSpecialString
        /// closes the list after an insertion.
        /// </summary>
        private bool isOpenSpecialStrings;
        public bool IsOpenSpecialStrings
        {
            get => isOpenSpecialStrings;
            set
            {
                if (value == isOpenSpecialStrings)
                {
                    return;
                }
                isOpenSpecialStrings = value;
                OnPropertyChanged(nameof(IsOpenSpecialStrings));
            }
        }

        #endregion

        #region QR & DataMatrix

        // QR code will fail to show up if the text is more than 2,331 alphanumeric characters
        const int MaxQRPayloadSize = 2331;

        /// <summary>
        /// Service that navigates from the selected parameters to their parent object. It is
        /// assigned once, in the constructor.
        /// </summary>
        private readonly INavigationPcbService navigationPcbService;


        /// <summary>
        /// Runs from the Text setter before the new text is stored, so the availability flags and
        /// the text kind reflect the incoming value. Null or empty text re-enables both
        /// two-dimensional kinds. Otherwise the byte-count limits are re-evaluated, and if the
        /// stored barcode kind can no longer carry the text, the text kind falls back to TrueType.
        /// Example: 3000 ASCII characters make 3000 UTF-8 bytes, above 2331, so QR is disabled and
        /// a QR code reverts to TrueType text.
        /// </summary>
        private void OnTextChanging(string newValue)
        {

            if (string.IsNullOrEmpty(newValue))
            {
                IsQrEnabled = true;
                IsDataMatrixEnabled = true;
            }
            else
            {
                IsQrEnabled = GetQrEnabled(newValue);
                IsDataMatrixEnabled = GetDataMatrixEnabled(newValue);
                // PcbBarCodeKind is read from the data objects, so this compares against the kind
                // already stored, not one being chosen. The condition does not test TextKind, so
                // the fallback to TrueType applies whatever the current kind is.
                if ((PcbBarCodeKind == PcbBarCodeKind.QrCode && !IsQrEnabled) || (PcbBarCodeKind == PcbBarCodeKind.DataMatrix && !IsDataMatrixEnabled))
                {
                    TextKind = TTextKind.TrueType;
                }

                // Asks the board's code generator whether the text is valid DataMatrix content; if
                // not, the kind switches to TrueType and a warning is shown.
                // IsValidDataMatrixString returns false when the first object's board does not
                // offer the generator, so in that case any non-empty text takes this path.
                if (TextKind == TTextKind.BarCode && PcbBarCodeKind == PcbBarCodeKind.DataMatrix && !IsValidDataMatrixString(newValue))
                {
                    TextKind = TTextKind.TrueType;
                    DXP.Utils.ShowWarning(Properties.Resources.Text_CannotConvertToDataMatrix, "");
                }
            }
        }

        /// <summary>
        /// Backing field for IsQrEnabled; the constructor sets it to true.
        /// </summary>
        private bool isQrEnabled;

        /// <summary>
        /// Set QR enable property in property panel
        /// </summary>
        public bool IsQrEnabled
        {
            get => isQrEnabled;
            set
            {
                // Notifies only on a real change, so repeated edits that stay within the limit
                // raise nothing.
                if (value != isQrEnabled)
                {
                    isQrEnabled = value;
                    OnPropertyChanged(nameof(IsQrEnabled));
                }
            }
        }

        /// <summary>
        /// Backing field for IsDataMatrixEnabled; the constructor sets it to true.
        /// </summary>
        private bool isDataMatrixEnabled;

        /// <summary>
        /// Set Data Matrix enable Property in property panel
        /// </summary>
        public bool IsDataMatrixEnabled

        {
            get => isDataMatrixEnabled;
            set
            {
                // Same change-only notification as IsQrEnabled.
                if (value != isDataMatrixEnabled)
                {
                    isDataMatrixEnabled = value;
                    OnPropertyChanged(nameof(IsDataMatrixEnabled));
                }
            }
        }

        /// <summary>
        /// Counts UTF-8 bytes, so each character outside ASCII costs two to four bytes. For
        /// example, 1200 two-byte characters make 2400 bytes and exceed the 2331 limit, although
        /// the text is only 1200 characters long.
        /// </summary>
        private bool GetQrEnabled(string textValue) => Encoding.UTF8.GetBytes(textValue).Length <= MaxQRPayloadSize;

        /// <summary>
        /// Counts bytes after ASCII encoding, where each character that ASCII cannot represent
        /// becomes one replacement byte. The same 1200 two-byte characters therefore count as 1200
        /// and pass against the same 2331 limit.
        /// </summary>
        private bool GetDataMatrixEnabled(string textValue) => Encoding.ASCII.GetBytes(textValue).Length <= MaxQRPayloadSize;

        /// <summary>
        /// Title for the panel header, taken from GetTitle.
        /// </summary>
        public override string DataObjectTypeDisplayName => GetTitle();

        /// <summary>
        /// Empty when no data objects are attached. Otherwise the title is Parameter when
        /// IsAllObjectsIsParameters holds and Text in every other case, including placing mode and
        /// PCB library editing, where that property is false.
        /// </summary>
        private string GetTitle()
        {
            if (DataObjects == null)
            {
                return string.Empty;
            }
            return IsAllObjectsIsParameters ? "Parameter" : "Text";
        }

        #endregion

        #region Common propetries

        /// <summary>
        /// Caption for the main string field: Value for an all-parameter selection, Text otherwise.
        /// </summary>
        public string ValueCaption => IsAllObjectsIsParameters ? "Value" : "Text";

        /// <summary>
        /// True only when data objects exist, every one is a parameter, and the view is neither
        /// placing nor in a PCB library. All returns true for an empty sequence, so an attached but
        /// empty selection counts as all parameters. A null selection does not compare equal to
        /// true and gives false.
        /// </summary>
        public bool IsAllObjectsIsParameters => DataObjects?.All(x => x.IsParameter) == true && !IsPlacing && !IsInPcbLibrary;

        /// <summary>
        /// The != false comparison turns a null selection into true, and All gives true for an
        /// empty one. The result is therefore false only when at least one attached object is a
        /// parameter.
        /// </summary>
        public bool IsAllObjectsIsSimpleText => DataObjects?.All(x => !x.IsParameter) != false;

        /// <summary>
        /// First selected object, or null when there is none. Several members treat it as standing
        /// for the whole selection.
        /// </summary>
        public PcbTextDataObject FirstObject => DataObjects?.FirstOrDefault();

        /// <summary>
        /// Designator when the first object is a designator; every other case, including no
        /// selection, yields Comment.
        /// </summary>
        public string Name => FirstObject?.IsDesignator== true ? "Designator": "Comment";

        /// <summary>
        /// Help topic taken from the first object: a comment is checked before a designator, and
        /// anything else uses the base topic.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                if (FirstObject?.IsComment == true)
                    return "PcbComment";
                else if (FirstObject?.IsDesignator == true)
                    return "PcbDesignator";
                else
                    return base.HelpTopic;
            }
        }

        /// <summary>
        /// Cached command instance, created on first access.
        /// </summary>
        private ICommand navigateToObjectCommand;

        /// <summary>
        /// The command can execute only outside dialog mode.
        /// </summary>
        [ViewGeneratorIgnore]
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty,p => !IsDialogMode));

        /// <summary>
        /// Wider than the command's own CanExecute: it is also false while placing or while editing
        /// primitive defaults.
        /// </summary>
        public bool CanNavigateToObject => !IsPlacing && !IsPrimitiveDefaults && !IsDialogMode;

        /// <summary>
        /// Passes the whole DataObjects sequence to the navigation service; the string argument
        /// from the command does not affect the target.
        /// </summary>
        private void NavigateToProperty(string parameterName)
        {
            navigationPcbService.NavigateToParameterParent(DataObjects);
        }

        /// <summary>
        /// Plain flags, with no change notification and no link to the data objects.
        /// </summary>
        public bool ParameterSpecificProperties { get; set; }
        
        public bool TextSpecificProperties { get; set; }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            // Chooses the field that receives focus first. Multiline text focuses SimpleText for
            // an all-parameter selection and Text otherwise. Single-line comments and designators
            // focus Text, and anything else, including an empty selection, focuses String.
            get
            {
                if (IsMultiline)
                {
                    return IsAllObjectsIsParameters ? "SimpleText" : nameof(Text);
                }
                
                if (FirstObject?.IsComment == true || FirstObject?.IsDesignator == true)
                    return nameof(Text);
                return "String";  
            }
        }

        /// <summary>
        /// Clears TextIsFocused on the UI dispatcher at Send priority and waits for that to finish
        /// before the base opens the form. TextIsFocused notifies only on change, so resetting it
        /// to false makes a later assignment of true, as OnAddSpecialString performs, a real change
        /// that raises PropertyChanged.
        /// </summary>
        protected override void ShowSpecialStringForm(object param)
        {
            Application.Current.Dispatcher.Invoke(() => TextIsFocused = false, DispatcherPriority.Send);
            base.ShowSpecialStringForm(param);
        }

        /// <summary>
        /// Only Name and Text get the special-symbol converter; every other property gets null from
        /// here.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            //Name - Parameter name
            //Text - Parameter value
            if(propertyName == nameof(Name) || propertyName == nameof(Text))
                 return SpecialSymbolConverter.Default;
            return null;
        }

        /// <summary>
        /// In placing mode, center justification is pushed on the first object before the base
        /// update begins. EndUpdate repositions and redraws that object after the base has
        /// finished, so the two calls must stay paired.
        /// </summary>
        public override void BeginUpdate()
        {
            if (IsPlacing)
                FirstObject?.PushJustificationCenter(true);

            base.BeginUpdate();
        }

        public override void EndUpdate(bool reload = true)
        {
            // The base finishes first; only after that, and only in placing mode, is the first
            // object repositioned after the earlier push and redrawn.
            base.EndUpdate(reload);

            if(IsPlacing)
            {
                FirstObject?.RepositionAfterPush();
                FirstObject?.DynamicDrawUpdate();
            }
        }

        #endregion

        #region IntroductionPanel notifications stuff
        /// <summary>
        /// Lists the selected objects whose font is not installed. With the default Any, only
        /// TrueType objects are tested; AllTextObjects tests every object's FontName. Example: a
        /// TrueType object and a stroke object that both name fonts not installed give one result
        /// with Any and two with AllTextObjects. A null selection gives an empty list.
        /// </summary>
        public override List<ITextDataObject> GetObjectsWithUnavailableFonts(
            CheckFontFor checkFontFor = CheckFontFor.Any)
        {
            // The hash set makes each lookup constant time; matches depend on FontNameWrapper's
            // equality and hash code.
            var installedFonts = new HashSet<FontNameWrapper>(FontNameWrapperHelper.GetInstalledFonts());


            return (DataObjects ?? Enumerable.Empty<PcbTextDataObject>()).Where(o =>
                (checkFontFor == CheckFontFor.AllTextObjects || o.TextKind == TTextKind.TrueType) &&
                !installedFonts.Contains(o.FontName)
                ).Cast<ITextDataObject>().ToList();
        }

        /// <summary>
        /// While placing, a write to MultilineTextAutoPosition (the name is compared ignoring case)
        /// is sent to MultilineTextAutoPositionInPlacingMode instead. The redirected call no longer
        /// matches that name, so it recurses only once before reaching the base. Every other write
        /// goes straight to the base.
        /// </summary>
        protected override void SetDataObjectPropertyValue(string propName, object value)
        {
            if (IsPlacing && string.Equals(propName, nameof(MultilineTextAutoPosition), StringComparison.OrdinalIgnoreCase))
            {
                SetDataObjectPropertyValue(nameof(MultilineTextAutoPositionInPlacingMode), value);
            }
            else
            {
                base.SetDataObjectPropertyValue(propName, value);
            }
        }

        /// <summary>
        /// Cached result of the unavailable-font check. OnReload is the only place that refreshes
        /// it, and HaveNotifications reads it.
        /// </summary>
        private bool hasUnavailableFonts;

        /// <summary>
        /// After the base reload, recomputes the font flag with the default Any check, so only
        /// TrueType objects can raise the notification.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();

            hasUnavailableFonts = GetObjectsWithUnavailableFonts().Any();
        }

        /// <summary>
        /// The notifications panel is always in use for this view model; whether it shows anything
        /// depends on HaveNotifications.
        /// </summary>
        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;
        /// <summary>
        /// A notification appears only when the option for saving TrueType fonts is supported and
        /// the last reload found a font that is not installed.
        /// </summary>
        public override bool HaveNotifications => PcbHelper.IsOptionPcbTextTrueTypeFontSavingSupported() && hasUnavailableFonts;

        /// <summary>
        /// Iterator that yields nothing when HaveNotifications is false and otherwise the single
        /// shared unavailable-fonts message. The check runs again each time the sequence is
        /// enumerated.
        /// </summary>
        public override IEnumerable<IPanelNotificationMessage> NotificationMessages
        {
            get
            {
                if (!HaveNotifications)
                    yield break;

                yield return HasUnavailableFontsMessage.Instance;
            }
        }

        #endregion       

        #region NativeValue-Functions

        /// <summary>
        /// The null-conditional calls make an absent feature set count as disabled; the result is
        /// true only when the QR code feature reports true.
        /// </summary>
        public bool IsQrFeatureEnabled =>  EDP.GlobalVars.ProductFeatures?.GetPCBFeatures()?.QRCodes() == true;
        /// <summary>
        /// Kind of text for the selection. With no data objects the getter reports Stroke_Font, not
        /// the enum default.
        /// </summary>
        public TTextKind TextKind
        {
            get => DataObjectsInternal == null ? TTextKind.Stroke_Font : (TTextKind)GetDataObjectPropertyValue(nameof(TextKind));
            set
            {
                // Each assignment is reported to analytics, for example as TextKindValue=TrueType,
                // before anything is changed.
                AnalyticsService.ReportPropertyValueChanged(this, $"{nameof(TextKind)}Value={value}");

                // When changing from a Stroke Font to a True Type font, there is a chance that the selected true type font is not installed on the computer.
                // Due to this, we need to update the font from the font cache
                if(value == TTextKind.TrueType)
                {
                    UpdateFontName();
                }

                // Unlike most properties here, TextKind has no suppression flag, and it notifies
                // on every assignment, including one that repeats the current value.
                SetDataObjectPropertyValue(nameof(TextKind), value);
                OnPropertyChanged(nameof(TextKind));
            }
        }

        /// <summary>
        /// Simplified barcode family shown in the panel, derived from the stored BarCodeKind.
        /// Code39 and Code128 both read as Linear, and a view with no data objects also reads as
        /// Linear.
        /// </summary>
        public PcbBarCodeKind PcbBarCodeKind
        {
            get =>  DataObjectsInternal == null ? PcbBarCodeKind.Linear : ConvertBarcodeKindToPcbBarcodeKind(BarCodeKind);

            set
            {
                // Analytics receives, for example, PcbBarCodeKindValue=QrCode before anything is
                // changed.
                AnalyticsService.ReportPropertyValueChanged(this, $"{nameof(PcbBarCodeKind)}Value={value}");
                 
                // Choosing QrCode or Linear stores a concrete kind straight away. Linear always
                // stores Code39, so a selection stored as Code128 becomes Code39.
                if(value == PcbBarCodeKind.QrCode)
                {
                    
                    BarCodeKind = TBarcodeKind.QR;
                }
                if(value == PcbBarCodeKind.Linear)
                {
                    BarCodeKind = TBarcodeKind.Code39;
                }
                // DataMatrix is stored only when the board's generator accepts the current Text.
                // On rejection, PropertyChanged is raised so the bound control re-reads the getter
                // and shows the unchanged kind; then a warning is shown and nothing is written.
                // IsValidDataMatrixString is false when there is no suitable board, so DataMatrix
                // is refused in that case too.
                if (value == PcbBarCodeKind.DataMatrix && !IsValidDataMatrixString(Text))
                {
                    OnPropertyChanged(nameof(PcbBarCodeKind));
                    DXP.Utils.ShowWarning(Properties.Resources.Text_CannotConvertToDataMatrix, "");
                    return;
                }
                // The final write maps the chosen value again, so for QrCode and Linear it repeats
                // the kind already stored above.
                BarCodeKind = ConvertPcbBarcodeKindToBarcodeKind(value);
                OnPropertyChanged(nameof(PcbBarCodeKind));
            }
        }

        /// <summary>
        /// Maps the panel's barcode family to a stored kind; any value without a case becomes
        /// Code39.
        /// </summary>
        private TBarcodeKind ConvertPcbBarcodeKindToBarcodeKind(PcbBarCodeKind pcbTextKind)
        {
            switch (pcbTextKind)
            {
                case PcbBarCodeKind.Linear:                  
                    return TBarcodeKind.Code39;
                case PcbBarCodeKind.QrCode:
                    return TBarcodeKind.QR;
                case PcbBarCodeKind.DataMatrix:
                    return TBarcodeKind.DataMatrix;
                default:
                    return TBarcodeKind.Code39;
            }
        }

        /// <summary>
        /// Maps a stored kind back to a family. It is not an exact inverse: Code128 maps to Linear,
        /// which maps forward to Code39. Kinds without a case read as Linear.
        /// </summary>
        private PcbBarCodeKind ConvertBarcodeKindToPcbBarcodeKind(TBarcodeKind dataObjectBarcodeKind)
        {
            switch (dataObjectBarcodeKind)
            {
                case TBarcodeKind.Code39:
                case TBarcodeKind.Code128:
                    return PcbBarCodeKind.Linear;
                case TBarcodeKind.QR:
                    return PcbBarCodeKind.QrCode;
                case TBarcodeKind.DataMatrix:
                    return PcbBarCodeKind.DataMatrix;
                default:
                    return PcbBarCodeKind.Linear;
            }
        }
        /// <summary>
        /// Asks the graphic code generator of the first object's board whether the text can be
        /// encoded as DataMatrix. It returns false when there is no first object or when that board
        /// does not implement IPCB_Board4. Boards of other selected objects are not consulted.
        /// </summary>
        private bool IsValidDataMatrixString(string textValue)
        {
            if (FirstObject != null && FirstObject.Board is PCBInterfaces.IPCB_Board4 iPcb4) {              
                return iPcb4.GetState_GraphicCodeGenerator().IsValidDataMatrixString(textValue);              
            }
            return false;
        }

        /// <summary>
        /// The base uses PcbTextDataObject as the data object type for this view model.
        /// </summary>
        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbTextDataObject);

        /// <summary>
        /// Typed view over the selection held by the base class.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbTextDataObject> DataObjects
        {
            // Casts lazily on each read, so enumeration throws InvalidCastException if an element
            // is not a PcbTextDataObject. Returns null when no selection is attached.
            get { return DataObjectsInternal?.Cast<PcbTextDataObject>(); }
            set
            {
                // Assigning the same instance is ignored and raises nothing; a different sequence
                // with equal contents still raises a notification.
                if (ReferenceEquals(DataObjectsInternal, value)) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        /// <summary>
        /// Layer of the selection, exposed as a wrapper for the panel's list editor.
        /// </summary>
        public IBaseWrapper Layer
        {
            get { return GetLayer(); }
            set
            {
                // The flag makes any nested assignment made while SetLayer runs, for example from
                // a handler of its change notification, return at once, and finally clears it even
                // if SetLayer throws. The same guard pattern protects every settable property
                // below.
                if (supressLayer) return;
                try
                {
                    supressLayer = true;
                    SetLayer(value);
                }
                finally
                {
                    supressLayer = false;
                }
            }
        }
        /// <summary>
        /// Reentrancy flag for Layer; it is true only while SetLayer runs.
        /// </summary>
        private bool supressLayer;
        /// <summary>
        /// Name = "Layer"
        /// DataObject.PropertyName = "Layer"
        /// </summary>
        /// <returns>Layer of IBaseWrapper type</returns>
        private IBaseWrapper GetLayer()
        {
            // A null value from the base yields the base's empty-selection placeholder for the
            // Layer list; any other value is wrapped as a PCB layer.
            var viaType = GetDataObjectPropertyValue(nameof(Layer));
            if (viaType == null)
            {
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;
            }

            IBaseWrapper iBaseWrapper = WrapExternalObject(viaType, BaseWrapperType.PcbLayer);
            return iBaseWrapper;
        }
        /// <summary>
        /// Unwraps the chosen wrapper before writing, so the data objects receive the underlying
        /// layer object; a null wrapper writes null.
        /// </summary>
        private void SetLayer(IBaseWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(Layer), newValue?.WrappedObject);
            OnPropertyChanged(nameof(Layer));
        }
        /// <summary>
        /// Text of the selection; every change goes through OnTextChanging before the guarded
        /// write.
        /// </summary>
        [EditorAvailable(xPCBTypes.TPrimitiveAttribute.ePrimitiveAttribute_StringText)]
        public string Text
        {
            get { return GetText(); }
            set
            {
                // The guard is checked before validation, so a nested assignment during SetText
                // skips both the checks and the write. Outside nesting, OnTextChanging runs even
                // when the new value equals the current text.
                if (supressText) return;
                OnTextChanging(value);
                try
                {
                    supressText = true;
                    SetText(value);
                }
                finally
                {
                    supressText = false;
                }
            }
        }
        private bool supressText;
        /// <summary>
        /// Returns null when no data objects are attached.
        /// </summary>
        private string GetText()
        {
            return DataObjectsInternal == null ? default(string) : (string)GetDataObjectPropertyValue(nameof(Text));
        }
        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue(nameof(Text), newValue);
            OnPropertyChanged(nameof(Text));
        }

        /// <summary>
        /// Forced Width
        /// Name = "Width"
        /// DataObject.PropertyName = "Width"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Width
        {
            // The getter unboxes the base value as int before converting, so the stored value must
            // be a boxed int. With no data objects the default SmartNumericValue is returned.
            get { return GetWidth(); }
            set
            {
                if (supressWidth) return;
                try
                {
                    supressWidth = true;
                    SetWidth(value);
                }
                finally
                {
                    supressWidth = false;
                }
            }
        }
        /// <summary>
        /// Reentrancy flag for Width; it is true only while SetWidth runs.
        /// </summary>
        private bool supressWidth;

        private SmartNumericValue<int> GetWidth()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Width));
        }
        private void SetWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Width), newValue);
            OnPropertyChanged(nameof(Width));
        }

        /// <summary>
        /// TextHeight
        /// Name = "TextHeight"
        /// DataObject.PropertyName = "TextHeight"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> TextHeight
        {
            // Same read and write path as Width: unboxed from a boxed int, written as a
            // SmartNumericValue<int> and notified after the write.
            get { return GetTextHeight(); }
            set
            {
                if (supressTextHeight) return;
                try
                {
                    supressTextHeight = true;
                    SetTextHeight(value);
                }
                finally
                {
                    supressTextHeight = false;
                }
            }
        }
        private bool supressTextHeight;

        private SmartNumericValue<int> GetTextHeight()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(TextHeight));
        }
        private void SetTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextHeight), newValue);
            OnPropertyChanged(nameof(TextHeight));
        }

        /// <summary>
        /// Mirror
        /// Name = "Mirror"
        /// DataObject.PropertyName = "Mirror"
        /// </summary>
        public bool Mirror
        {
            // Unboxed as bool; false when no data objects are attached.
            get { return GetMirror(); }
            set
            {
                if (supressMirror) return;
                try
                {
                    supressMirror = true;
                    SetMirror(value);
                }
                finally
                {
                    supressMirror = false;
                }
            }
        }
        private bool supressMirror;

        private bool GetMirror()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(Mirror));
        }
        private void SetMirror(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Mirror), newValue);
            OnPropertyChanged(nameof(Mirror));
        }

        /// <summary>
        /// Locked
        /// Name = "Locked"
        /// DataObject.PropertyName = "Locked"
        /// </summary>
        [HiddenWhenPlacing]
        public bool Locked
        {
            // Hidden while placing, by its attribute; false when no data objects are attached.
            get { return GetLocked(); }
            set
            {
                if (supressLocked) return;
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
        private bool supressLocked;

        private bool GetLocked()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(Locked));
        }
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        /// <summary>
        /// X
        /// Name = "X"
        /// DataObject.PropertyName = "X"
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            // Length value that is hidden while placing; unboxed from an int like Width.
            get { return GetX(); }
            set
            {
                if (supressX) return;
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
        private bool supressX;

        private SmartNumericValue<int> GetX()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        /// <summary>
        /// Y
        /// Name = "Y"
        /// DataObject.PropertyName = "Y"
        /// </summary>
        [ConverterType("LengthConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            // Length value that is hidden while placing; it uses the same unboxing and guard as X.
            get { return GetY(); }
            set
            {
                if (supressY) return;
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
        private bool supressY;

        private SmartNumericValue<int> GetY()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }
        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// Rotation
        /// Name = "Rotation"
        /// DataObject.PropertyName = "Rotation"
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> Rotation
        {
            // Unlike the length properties, the stored rotation must be a boxed double; it uses
            // the numeric double converter and is hidden while placing.
            get { return GetRotation(); }
            set
            {
                if (supressRotation) return;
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
        private bool supressRotation;

        private SmartNumericValue<double> GetRotation()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<double>) : (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(Rotation));
        }
        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// FontName
        /// Name = "FontName"
        /// DataObject.PropertyName = "FontName"
        /// </summary>
        public FontNameWrapper FontName
        {
            // GetObjectsWithUnavailableFonts checks this same property on each data object against
            // the installed fonts, and the same fonts are offered here as choices.
            get { return GetFontName(); }
            set
            {
                if (supressFontName) return;
                try
                {
                    supressFontName = true;
                    SetFontName(value);
                }
                finally
                {
                    supressFontName = false;
                }
            }
        }
        private bool supressFontName;

        private FontNameWrapper GetFontName()
        {
            return DataObjectsInternal == null ? default(FontNameWrapper) : (FontNameWrapper)GetDataObjectPropertyValue(nameof(FontName));
        }
        private void SetFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(FontName), newValue);
            OnPropertyChanged(nameof(FontName));
        }

        /// <summary>
        /// Bold
        /// Name = "Bold"
        /// DataObject.PropertyName = "Bold"
        /// </summary>
        public bool Bold
        {
            // Unboxed as bool; false when no data objects are attached.
            get { return GetBold(); }
            set
            {
                if (supressBold) return;
                try
                {
                    supressBold = true;
                    SetBold(value);
                }
                finally
                {
                    supressBold = false;
                }
            }
        }
        private bool supressBold;

        private bool GetBold()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(Bold));
        }
        private void SetBold(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Bold), newValue);
            OnPropertyChanged(nameof(Bold));
        }

        /// <summary>
        /// Italic
        /// Name = "Italic"
        /// DataObject.PropertyName = "Italic"
        /// </summary>
        public bool Italic
        {
            // Unboxed as bool; false when no data objects are attached.
            get { return GetItalic(); }
            set
            {
                if (supressItalic) return;
                try
                {
                    supressItalic = true;
                    SetItalic(value);
                }
                finally
                {
                    supressItalic = false;
                }
            }
        }
        private bool supressItalic;

        private bool GetItalic()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(Italic));
        }
        private void SetItalic(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Italic), newValue);
            OnPropertyChanged(nameof(Italic));
        }

        /// <summary>
        /// Inverted
        /// Name = "Inverted"
        /// DataObject.PropertyName = "Inverted"
        /// </summary>
        public bool Inverted
        {
            // One of the three flags that decide whether the alignment properties expose the
            // stored justification.
            get { return GetInverted(); }
            set
            {
                if (supressInverted) return;
                try
                {
                    supressInverted = true;
                    SetInverted(value);
                }
                finally
                {
                    supressInverted = false;
                }
            }
        }
        private bool supressInverted;

        private bool GetInverted()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(Inverted));
        }
        private void SetInverted(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Inverted), newValue);
            OnPropertyChanged(nameof(Inverted));
        }

        /// <summary>
        /// TTFOffsetFromInvertedRect
        /// Name = "TTFOffsetFromInvertedRect"
        /// DataObject.PropertyName = "TTFOffsetFromInvertedRect"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> TTFOffsetFromInvertedRect
        {
            // Length value, stored and read like Width.
            get { return GetTTFOffsetFromInvertedRect(); }
            set
            {
                if (supressTTFOffsetFromInvertedRect) return;
                try
                {
                    supressTTFOffsetFromInvertedRect = true;
                    SetTTFOffsetFromInvertedRect(value);
                }
                finally
                {
                    supressTTFOffsetFromInvertedRect = false;
                }
            }
        }
        private bool supressTTFOffsetFromInvertedRect;

        private SmartNumericValue<int> GetTTFOffsetFromInvertedRect()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(TTFOffsetFromInvertedRect));
        }
        private void SetTTFOffsetFromInvertedRect(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TTFOffsetFromInvertedRect), newValue);
            OnPropertyChanged(nameof(TTFOffsetFromInvertedRect));
        }

        /// <summary>
        /// InvertedTTTextBorder
        /// Name = "InvertedTTTextBorder"
        /// DataObject.PropertyName = "InvertedTTTextBorder"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> InvertedTTTextBorder
        {
            // Length value, stored and read like Width.
            get { return GetInvertedTTTextBorder(); }
            set
            {
                if (supressInvertedTTTextBorder) return;
                try
                {
                    supressInvertedTTTextBorder = true;
                    SetInvertedTTTextBorder(value);
                }
                finally
                {
                    supressInvertedTTTextBorder = false;
                }
            }
        }
        private bool supressInvertedTTTextBorder;

        private SmartNumericValue<int> GetInvertedTTTextBorder()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(InvertedTTTextBorder));
        }
        private void SetInvertedTTTextBorder(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(InvertedTTTextBorder), newValue);
            OnPropertyChanged(nameof(InvertedTTTextBorder));
        }

        /// <summary>
        /// BorderSpaceType
        /// Name = "BorderSpaceType"
        /// DataObject.PropertyName = "BorderSpaceType"
        /// </summary>
        public TTextBorderSpaceType BorderSpaceType
        {
            // Enum cast directly from the base value; the enum default when no data objects are
            // attached.
            get { return GetBorderSpaceType(); }
            set
            {
                if (supressBorderSpaceType) return;
                try
                {
                    supressBorderSpaceType = true;
                    SetBorderSpaceType(value);
                }
                finally
                {
                    supressBorderSpaceType = false;
                }
            }
        }
        private bool supressBorderSpaceType;

        private TTextBorderSpaceType GetBorderSpaceType()
        {
            return DataObjectsInternal == null ? default(TTextBorderSpaceType) : (TTextBorderSpaceType)GetDataObjectPropertyValue(nameof(BorderSpaceType));
        }
        private void SetBorderSpaceType(TTextBorderSpaceType newValue)
        {
            SetDataObjectPropertyValue(nameof(BorderSpaceType), newValue);
            OnPropertyChanged(nameof(BorderSpaceType));
        }

        /// <summary>
        /// MultilineTextAutoPosition
        /// Name = "MultilineTextAutoPosition"
        /// DataObject.PropertyName = "MultilineTextAutoPosition"
        /// </summary>

        public TextJustification MultilineTextAutoPosition
        {
            // Stored justification behind both alignment properties. In placing mode,
            // SetDataObjectPropertyValue sends the write in SetMultilineTextAutoPosition to
            // MultilineTextAutoPositionInPlacingMode, while this getter keeps reading
            // MultilineTextAutoPosition.
            get { return GetMultilineTextAutoPosition(); }
            set
            {
                if (supressMultilineTextAutoPosition) return;
                try
                {
                    supressMultilineTextAutoPosition = true;
                    SetMultilineTextAutoPosition(value);
                }
                finally
                {
                    supressMultilineTextAutoPosition = false;
                }
                // Runs after the finally block, once per outer assignment; nested assignments
                // return before they reach it.
                OnMultilineTextAutoPositionChanged();
            }
        }
        private bool supressMultilineTextAutoPosition;

        private TextJustification GetMultilineTextAutoPosition()
        {
            return DataObjectsInternal == null ? default(TextJustification) : (TextJustification)GetDataObjectPropertyValue(nameof(MultilineTextAutoPosition));
        }
        private void SetMultilineTextAutoPosition(TextJustification newValue)
        {
            SetDataObjectPropertyValue(nameof(MultilineTextAutoPosition), newValue);
            OnPropertyChanged(nameof(MultilineTextAutoPosition));
        }

        /// <summary>
        /// IsMultiline
        /// Name = "IsMultiline"
        /// DataObject.PropertyName = "IsMultiline"
        /// </summary>
        public bool IsMultiline
        {
            // One of the flags read by the alignment getters; it also decides the default focused
            // field.
            get { return GetIsMultiline(); }
            set
            {
                if (supressIsMultiline) return;
                try
                {
                    supressIsMultiline = true;
                    SetIsMultiline(value);
                }
                finally
                {
                    supressIsMultiline = false;
                }
            }
        }
        private bool supressIsMultiline;

        private bool GetIsMultiline()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(IsMultiline));
        }
        private void SetIsMultiline(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsMultiline), newValue);
            OnPropertyChanged(nameof(IsMultiline));
        }

        /// <summary>
        /// MultilineTextWidth
        /// Name = "MultilineTextWidth"
        /// DataObject.PropertyName = "MultilineTextWidth"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> MultilineTextWidth
        {
            // Length value, stored and read like Width.
            get { return GetMultilineTextWidth(); }
            set
            {
                if (supressMultilineTextWidth) return;
                try
                {
                    supressMultilineTextWidth = true;
                    SetMultilineTextWidth(value);
                }
                finally
                {
                    supressMultilineTextWidth = false;
                }
            }
        }
        private bool supressMultilineTextWidth;

        private SmartNumericValue<int> GetMultilineTextWidth()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(MultilineTextWidth));
        }
        private void SetMultilineTextWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(MultilineTextWidth), newValue);
            OnPropertyChanged(nameof(MultilineTextWidth));
        }

        /// <summary>
        /// MultilineTextHeight
        /// Name = "MultilineTextHeight"
        /// DataObject.PropertyName = "MultilineTextHeight"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> MultilineTextHeight
        {
            // Length value, stored and read like Width.
            get { return GetMultilineTextHeight(); }
            set
            {
                if (supressMultilineTextHeight) return;
                try
                {
                    supressMultilineTextHeight = true;
                    SetMultilineTextHeight(value);
                }
                finally
                {
                    supressMultilineTextHeight = false;
                }
            }
        }
        private bool supressMultilineTextHeight;

        private SmartNumericValue<int> GetMultilineTextHeight()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(MultilineTextHeight));
        }
        private void SetMultilineTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(MultilineTextHeight), newValue);
            OnPropertyChanged(nameof(MultilineTextHeight));
        }

        /// <summary>
        /// AdvanceSnapping
        /// Name = "AdvanceSnapping"
        /// DataObject.PropertyName = "AdvanceSnapping"
        /// </summary>
        public bool AdvanceSnapping
        {
            // The third flag that lets the alignment getters expose the stored justification.
            get { return GetAdvanceSnapping(); }
            set
            {
                if (supressAdvanceSnapping) return;
                try
                {
                    supressAdvanceSnapping = true;
                    SetAdvanceSnapping(value);
                }
                finally
                {
                    supressAdvanceSnapping = false;
                }
            }
        }
        private bool supressAdvanceSnapping;

        private bool GetAdvanceSnapping()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(AdvanceSnapping));
        }
        private void SetAdvanceSnapping(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(AdvanceSnapping), newValue);
            OnPropertyChanged(nameof(AdvanceSnapping));
        }

        /// <summary>
        /// BarCodeKind
        /// Name = "BarCodeKind"
        /// DataObject.PropertyName = "BarCodeKind"
        /// </summary>
        public TBarcodeKind BarCodeKind
        {
            // Stored barcode kind. PcbBarCodeKind derives its value from it and writes to it, and
            // the choice list for it adds QR and DataMatrix only with the QR feature.
            get { return GetBarCodeKind(); }
            set
            {
                if (supressBarCodeKind) return;
                try
                {
                    supressBarCodeKind = true;
                    SetBarCodeKind(value);
                }
                finally
                {
                    supressBarCodeKind = false;
                }
            }
        }
        private bool supressBarCodeKind;

        private TBarcodeKind GetBarCodeKind()
        {
            return DataObjectsInternal == null ? default(TBarcodeKind) : (TBarcodeKind)GetDataObjectPropertyValue(nameof(BarCodeKind));
        }
        private void SetBarCodeKind(TBarcodeKind newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeKind), newValue);
            OnPropertyChanged(nameof(BarCodeKind));
        }

        /// <summary>
        /// BarCodeMinPixelSize
        /// Name = "BarCodeMinPixelSize"
        /// DataObject.PropertyName = "BarCodeMinPixelSize"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BarCodeMinPixelSize
        {
            // Length value, stored and read like Width.
            get { return GetBarCodeMinPixelSize(); }
            set
            {
                if (supressBarCodeMinPixelSize) return;
                try
                {
                    supressBarCodeMinPixelSize = true;
                    SetBarCodeMinPixelSize(value);
                }
                finally
                {
                    supressBarCodeMinPixelSize = false;
                }
            }
        }
        private bool supressBarCodeMinPixelSize;

        private SmartNumericValue<int> GetBarCodeMinPixelSize()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(BarCodeMinPixelSize));
        }
        private void SetBarCodeMinPixelSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeMinPixelSize), newValue);
            OnPropertyChanged(nameof(BarCodeMinPixelSize));
        }

        /// <summary>
        /// StrokeFontStyle
        /// Name = "StrokeFontStyle"
        /// DataObject.PropertyName = "StrokeFontStyle"
        /// </summary>
        public StrokeFontStyle StrokeFontStyle
        {
            // Enum cast directly from the base value; the enum default when no data objects are
            // attached.
            get { return GetStrokeFontStyle(); }
            set
            {
                if (supressStrokeFontStyle) return;
                try
                {
                    supressStrokeFontStyle = true;
                    SetStrokeFontStyle(value);
                }
                finally
                {
                    supressStrokeFontStyle = false;
                }
            }
        }
        private bool supressStrokeFontStyle;

        private StrokeFontStyle GetStrokeFontStyle()
        {
            return DataObjectsInternal == null ? default(StrokeFontStyle) : (StrokeFontStyle)GetDataObjectPropertyValue(nameof(StrokeFontStyle));
        }
        private void SetStrokeFontStyle(StrokeFontStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(StrokeFontStyle), newValue);
            OnPropertyChanged(nameof(StrokeFontStyle));
        }

        /// <summary>
        /// BarCodeRenderMode
        /// Name = "BarCodeRenderMode"
        /// DataObject.PropertyName = "BarCodeRenderMode"
        /// </summary>
        public TBarcodeRenderMode BarCodeRenderMode
        {
            // Enum cast directly from the base value; the enum default when no data objects are
            // attached.
            get { return GetBarCodeRenderMode(); }
            set
            {
                if (supressBarCodeRenderMode) return;
                try
                {
                    supressBarCodeRenderMode = true;
                    SetBarCodeRenderMode(value);
                }
                finally
                {
                    supressBarCodeRenderMode = false;
                }
            }
        }
        private bool supressBarCodeRenderMode;

        private TBarcodeRenderMode GetBarCodeRenderMode()
        {
            return DataObjectsInternal == null ? default(TBarcodeRenderMode) : (TBarcodeRenderMode)GetDataObjectPropertyValue(nameof(BarCodeRenderMode));
        }
        private void SetBarCodeRenderMode(TBarcodeRenderMode newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeRenderMode), newValue);
            OnPropertyChanged(nameof(BarCodeRenderMode));
        }

        /// <summary>
        /// BarCodeXMargin
        /// Name = "BarCodeXMargin"
        /// DataObject.PropertyName = "BarCodeXMargin"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BarCodeXMargin
        {
            // Length value, stored and read like Width.
            get { return GetBarCodeXMargin(); }
            set
            {
                if (supressBarCodeXMargin) return;
                try
                {
                    supressBarCodeXMargin = true;
                    SetBarCodeXMargin(value);
                }
                finally
                {
                    supressBarCodeXMargin = false;
                }
            }
        }
        private bool supressBarCodeXMargin;

        private SmartNumericValue<int> GetBarCodeXMargin()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(BarCodeXMargin));
        }
        private void SetBarCodeXMargin(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeXMargin), newValue);
            OnPropertyChanged(nameof(BarCodeXMargin));
        }

        /// <summary>
        /// BarCodeYMargin
        /// Name = "BarCodeYMargin"
        /// DataObject.PropertyName = "BarCodeYMargin"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BarCodeYMargin
        {
            // Length value, stored and read like Width.
            get { return GetBarCodeYMargin(); }
            set
            {
                if (supressBarCodeYMargin) return;
                try
                {
                    supressBarCodeYMargin = true;
                    SetBarCodeYMargin(value);
                }
                finally
                {
                    supressBarCodeYMargin = false;
                }
            }
        }
        private bool supressBarCodeYMargin;

        private SmartNumericValue<int> GetBarCodeYMargin()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(BarCodeYMargin));
        }
        private void SetBarCodeYMargin(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeYMargin), newValue);
            OnPropertyChanged(nameof(BarCodeYMargin));
        }

        /// <summary>
        /// BarCodeFullWidth
        /// Name = "BarCodeFullWidth"
        /// DataObject.PropertyName = "BarCodeFullWidth"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BarCodeFullWidth
        {
            // Length value, stored and read like Width.
            get { return GetBarCodeFullWidth(); }
            set
            {
                if (supressBarCodeFullWidth) return;
                try
                {
                    supressBarCodeFullWidth = true;
                    SetBarCodeFullWidth(value);
                }
                finally
                {
                    supressBarCodeFullWidth = false;
                }
            }
        }
        private bool supressBarCodeFullWidth;

        private SmartNumericValue<int> GetBarCodeFullWidth()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(BarCodeFullWidth));
        }
        private void SetBarCodeFullWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeFullWidth), newValue);
            OnPropertyChanged(nameof(BarCodeFullWidth));
        }

        /// <summary>
        /// BarCodeFullHeight
        /// Name = "BarCodeFullHeight"
        /// DataObject.PropertyName = "BarCodeFullHeight"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BarCodeFullHeight
        {
            // Length value, stored and read like Width.
            get { return GetBarCodeFullHeight(); }
            set
            {
                if (supressBarCodeFullHeight) return;
                try
                {
                    supressBarCodeFullHeight = true;
                    SetBarCodeFullHeight(value);
                }
                finally
                {
                    supressBarCodeFullHeight = false;
                }
            }
        }
        private bool supressBarCodeFullHeight;

        private SmartNumericValue<int> GetBarCodeFullHeight()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(BarCodeFullHeight));
        }
        private void SetBarCodeFullHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeFullHeight), newValue);
            OnPropertyChanged(nameof(BarCodeFullHeight));
        }

        /// <summary>
        /// BarCodeFontName
        /// Name = "BarCodeFontName"
        /// DataObject.PropertyName = "BarCodeFontName"
        /// </summary>
        public FontNameWrapper BarCodeFontName
        {
            // Offered the same installed-font choices as FontName. GetObjectsWithUnavailableFonts
            // does not check it; that check reads only FontName.
            get { return GetBarCodeFontName(); }
            set
            {
                if (supressBarCodeFontName) return;
                try
                {
                    supressBarCodeFontName = true;
                    SetBarCodeFontName(value);
                }
                finally
                {
                    supressBarCodeFontName = false;
                }
            }
        }
        private bool supressBarCodeFontName;

        private FontNameWrapper GetBarCodeFontName()
        {
            return DataObjectsInternal == null ? default(FontNameWrapper) : (FontNameWrapper)GetDataObjectPropertyValue(nameof(BarCodeFontName));
        }
        private void SetBarCodeFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeFontName), newValue);
            OnPropertyChanged(nameof(BarCodeFontName));
        }

        /// <summary>
        /// BarCodeShowText
        /// Name = "BarCodeShowText"
        /// DataObject.PropertyName = "BarCodeShowText"
        /// </summary>
        public bool BarCodeShowText
        {
            // Unboxed as bool; false when no data objects are attached.
            get { return GetBarCodeShowText(); }
            set
            {
                if (supressBarCodeShowText) return;
                try
                {
                    supressBarCodeShowText = true;
                    SetBarCodeShowText(value);
                }
                finally
                {
                    supressBarCodeShowText = false;
                }
            }
        }
        private bool supressBarCodeShowText;

        private bool GetBarCodeShowText()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(BarCodeShowText));
        }
        private void SetBarCodeShowText(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeShowText), newValue);
            OnPropertyChanged(nameof(BarCodeShowText));
        }

        /// <summary>
        /// BarCodeMinWidth
        /// Name = "BarCodeMinWidth"
        /// DataObject.PropertyName = "BarCodeMinWidth"
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> BarCodeMinWidth
        {
            // Length value, stored and read like Width.
            get { return GetBarCodeMinWidth(); }
            set
            {
                if (supressBarCodeMinWidth) return;
                try
                {
                    supressBarCodeMinWidth = true;
                    SetBarCodeMinWidth(value);
                }
                finally
                {
                    supressBarCodeMinWidth = false;
                }
            }
        }
        private bool supressBarCodeMinWidth;

        private SmartNumericValue<int> GetBarCodeMinWidth()
        {
            return DataObjectsInternal == null ? default(SmartNumericValue<int>) : (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(BarCodeMinWidth));
        }
        private void SetBarCodeMinWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeMinWidth), newValue);
            OnPropertyChanged(nameof(BarCodeMinWidth));
        }

        /// <summary>
        /// BarCodeInverted
        /// Name = "BarCodeInverted"
        /// DataObject.PropertyName = "BarCodeInverted"
        /// </summary>
        public bool BarCodeInverted
        {
            // Kept apart from Inverted; only Inverted feeds the alignment getters.
            get { return GetBarCodeInverted(); }
            set
            {
                if (supressBarCodeInverted) return;
                try
                {
                    supressBarCodeInverted = true;
                    SetBarCodeInverted(value);
                }
                finally
                {
                    supressBarCodeInverted = false;
                }
            }
        }
        private bool supressBarCodeInverted;

        private bool GetBarCodeInverted()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(BarCodeInverted));
        }
        private void SetBarCodeInverted(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(BarCodeInverted), newValue);
            OnPropertyChanged(nameof(BarCodeInverted));
        }

        /// <summary>
        /// IsParameter
        /// Name = "IsParameter"
        /// DataObject.PropertyName = "IsParameter"
        /// </summary>
        public bool IsParameter
        {
            // Read-only, with no setter, so the panel cannot change it; false when no data objects
            // are attached.
            get { return GetIsParameter(); }
        }

        private bool GetIsParameter()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(IsParameter));
        }

        /// <summary>
        /// ParameterAutoPosition
        /// Name = "ParameterAutoPosition"
        /// DataObject.PropertyName = "ParameterAutoPosition"
        /// </summary>
        public TextJustification ParameterAutoPosition
        {
            // Justification stored under its own data property, separate from
            // MultilineTextAutoPosition, and not read by the alignment getters.
            get { return GetParameterAutoPosition(); }
            set
            {
                if (supressParameterAutoPosition) return;
                try
                {
                    supressParameterAutoPosition = true;
                    SetParameterAutoPosition(value);
                }
                finally
                {
                    supressParameterAutoPosition = false;
                }
            }
        }
        private bool supressParameterAutoPosition;

        private TextJustification GetParameterAutoPosition()
        {
            return DataObjectsInternal == null ? default(TextJustification) : (TextJustification)GetDataObjectPropertyValue(nameof(ParameterAutoPosition));
        }
        private void SetParameterAutoPosition(TextJustification newValue)
        {
            SetDataObjectPropertyValue(nameof(ParameterAutoPosition), newValue);
            OnPropertyChanged(nameof(ParameterAutoPosition));
        }

        /// <summary>
        /// ParentName
        /// Name = "ParentName"
        /// DataObject.PropertyName = "ParentName"
        /// </summary>
        public string ParentName
        {
            // Read-only; null when no data objects are attached.
            get { return GetParentName(); }
        }

        private string GetParentName()
        {
            return DataObjectsInternal == null ? default(string) : (string)GetDataObjectPropertyValue(nameof(ParentName));
        }

        /// <summary>
        /// ShowText
        /// Name = "ShowText"
        /// DataObject.PropertyName = "ShowText"
        /// </summary>
        public bool ShowText
        {
            // Unboxed as bool; false when no data objects are attached.
            get { return GetShowText(); }
            set
            {
                if (supressShowText) return;
                try
                {
                    supressShowText = true;
                    SetShowText(value);
                }
                finally
                {
                    supressShowText = false;
                }
            }
        }
        private bool supressShowText;

        private bool GetShowText()
        {
            return DataObjectsInternal == null ? default(bool) : (bool)GetDataObjectPropertyValue(nameof(ShowText));
        }
        private void SetShowText(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ShowText), newValue);
            OnPropertyChanged(nameof(ShowText));
        }

        /// <summary>
        /// MultilineTextAutoPositionInPlacingMode
        /// Name = "MultilineTextAutoPositionInPlacingMode"
        /// DataObject.PropertyName = "MultilineTextAutoPositionInPlacingMode"
        /// </summary>
        public TextJustification MultilineTextAutoPositionInPlacingMode
        {
            // Target of the placing-mode redirect in SetDataObjectPropertyValue. It can also be
            // assigned directly and is guarded like the other properties.
            get { return GetMultilineTextAutoPositionInPlacingMode(); }
            set
            {
                if (supressMultilineTextAutoPositionInPlacingMode) return;
                try
                {
                    supressMultilineTextAutoPositionInPlacingMode = true;
                    SetMultilineTextAutoPositionInPlacingMode(value);
                }
                finally
                {
                    supressMultilineTextAutoPositionInPlacingMode = false;
                }
            }
        }
        private bool supressMultilineTextAutoPositionInPlacingMode;

        private TextJustification GetMultilineTextAutoPositionInPlacingMode()
        {
            return DataObjectsInternal == null ? default(TextJustification) : (TextJustification)GetDataObjectPropertyValue(nameof(MultilineTextAutoPositionInPlacingMode));
        }
        private void SetMultilineTextAutoPositionInPlacingMode(TextJustification newValue)
        {
            SetDataObjectPropertyValue(nameof(MultilineTextAutoPositionInPlacingMode), newValue);
            OnPropertyChanged(nameof(MultilineTextAutoPositionInPlacingMode));
        }
        #endregion
    }
}
