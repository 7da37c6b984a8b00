/*
 * Shows a PCB drill table's settings as editable, bindable properties, reading and writing each
 * value through the base view model's data-object property lookup. Most editable properties pair a
 * getter with a setter that is guarded by its own flag, so a nested write to the same property is
 * ignored while the first one is still running. The primary units decide how the dual units and
 * the primary and dual precision views map onto the stored imperial and metric precisions.
 * Commands and column refreshes act only on the first selected data object. Reload refreshes the
 * columns and caches whether any font is missing, which drives the notifications panel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Designer.InteractiveProperties.Views.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Works as the text view model for the drill table, so font checks and notifications come
    /// through the same members that other text view models use.
    /// </summary>
    public class PcbDrillTableViewModel : BasePcbViewModel, ITextViewModel
    {
        private readonly IViewRepresentationService viewRepresentationService;
        /// <summary>
        /// Precision choices from 1 to 4 decimal places, built once in the constructor and reused
        /// for every possible-values request.
        /// </summary>
        private readonly object[] imperialPrecisions;
        /// <summary>
        /// Precision choices from 1 to 5 decimal places, so metric offers one more step than
        /// imperial.
        /// </summary>
        private readonly object[] metricPrecisions;

        /// <summary>
        /// The three command fields stay null until their property is first read; after that the
        /// same instance is returned.
        /// </summary>
        private RelayCommand drillSymbolsDialogCommand;
        private RelayCommand columnsDialogCommand;
        private RelayCommand drillTableUpdateCommand;
        private PcbDrillTableColumnWrapper focusedColumn;
        /// <summary>
        /// Set only in OnReload and read by HaveNotifications, so it stays false until the first
        /// reload.
        /// </summary>
        private bool hasUnavailableFonts;

        public PcbDrillTableViewModel(IViewRepresentationService viewRepresentationService)
        {
            this.viewRepresentationService = viewRepresentationService;

            // Traced through GetPrecisions, i=1 gives "0.1 (1/10)" and i=4 gives "0.0001
            // (1/10000)"; the metric list adds i=5, "0.00001 (1/100000)".
            imperialPrecisions = GetPrecisions(1, 4).Cast<object>().ToArray();
            metricPrecisions = GetPrecisions(1, 5).Cast<object>().ToArray();

            SelectedColumns = new ObservableCollection<PcbDrillTableColumnWrapper>();
        }


        /// <summary>
        /// Returns a new list on every call, with location handling and drill-table handling.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type> {typeof(LocationBehavior), typeof(PcbDrillTableBehavior)};
        }

        /// <summary>
        /// The two precision lists swap roles with the primary units: any unit other than eImperial
        /// counts as metric here. Drill layer pairs come only from the first data object, and the
        /// result is null when there is none. Names not handled here go to the base.
        /// </summary>
        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            switch ( prop.Name )
            {
                case nameof(PrimaryPrecision):
                    if ( PrimaryUnits != RT_PCB.TUnit.eImperial )
                    {
                        return metricPrecisions;
                    }

                    return imperialPrecisions;
                case nameof(DualPrecision):
                    if ( PrimaryUnits != RT_PCB.TUnit.eImperial )
                    {
                        return imperialPrecisions;
                    }

                    return metricPrecisions;
                case nameof(DrillLayerPairs):
                    // The null-conditional chain returns null rather than throwing when there are
                    // no data objects or the sequence is empty.
                    return DataObjects?.FirstOrDefault()?.GetAllDrillLayerPairs();
                case nameof(TextKind):
                    return TextKindPossibleValues;
                case nameof(FontName):
                    return FontNameWrapperHelper.GetInstalledFonts();
            }

            return base.GetPropertyPossibleValues(prop);
        }

        #region Units

        /// <summary>
        /// Never stored; it is always the inverse of PrimaryUnits. Setting eMetric here writes
        /// eImperial to PrimaryUnits, and that setter already raises DualUnits through
        /// OnPrimaryUnitsChanged.
        /// </summary>
        public RT_PCB.TUnit DualUnits
        {
            get { return InvertUnit(PrimaryUnits); }

            set
            {
                PrimaryUnits = InvertUnit(value);
                OnPropertyChanged(nameof(DualUnits));
            }
        }

        /// <summary>
        /// Keeps no state of its own and routes to MetricPrec or ImperialPrec by the current
        /// primary units. Its own change notice is raised only from OnPrimaryUnitsChanged, not when
        /// this setter runs.
        /// </summary>
        public PrecisionWrapper PrimaryPrecision
        {
            get
            {
                if ( PrimaryUnits != RT_PCB.TUnit.eImperial )
                {
                    return MetricPrec;
                }

                return ImperialPrec;
            }
            set
            {
                // The getter tests "not imperial" and the setter tests "imperial", so with only
                // the two units both pick the same backing property.
                if ( PrimaryUnits == RT_PCB.TUnit.eImperial )
                {
                    ImperialPrec = value;
                }
                else
                {
                    MetricPrec = value;
                }
            }
        }

        /// <summary>
        /// The mirror of PrimaryPrecision: it uses the imperial precision when the primary units
        /// are not imperial, and the metric precision otherwise.
        /// </summary>
        public PrecisionWrapper DualPrecision
        {
            get
            {
                if ( PrimaryUnits != RT_PCB.TUnit.eImperial )
                {
                    return ImperialPrec;
                }

                return MetricPrec;
            }
            set
            {
                if ( PrimaryUnits != RT_PCB.TUnit.eImperial )
                {
                    ImperialPrec = value;
                }
                else
                {
                    MetricPrec = value;
                }
            }
        }

        #endregion

        public bool TrueTypeSettingsFont { get; set; }

        public bool StrokeSettingsFont { get; set; }


        /// <summary>
        /// True only when the host reports that live drill symbols are not available.
        /// </summary>
        public bool IsExtraActionAvailable
        {
            get { return !PcbHelper.IsPCBLiveDrillSymbolsAvailable(); }
        }


        #region Commands

        public ICommand DrillSymbolsDialogCommand
        {
            get
            {
                // Always executable; the name and the owner view model are passed along with the
                // action.
                return drillSymbolsDialogCommand ??= new RelayCommand(
                    p => ShowDrillSymbolsDialog(),
                    p => true,
                    "DrillSymbolsDialogCommand",
                    this);
            }
        }

        public ICommand ColumnsDialogCommand
        {
            get
            {
                return columnsDialogCommand ??= new RelayCommand(
                    p => ShowColumnsDialog(),
                    p => true,
                    "ColumnsDialogCommand",
                    this);
            }
        }

        public ICommand DrillTableUpdateCommand
        {
            get
            {
                return drillTableUpdateCommand ??= new RelayCommand(
                    p => DrillTableUpdate(),
                    p => true,
                    "DrillTableUpdateCommand",
                    this);
            }
        }

        /// <summary>
        /// Does nothing while editing primitive defaults, where there is no placed table to
        /// rebuild. Otherwise it invalidates only the first data object.
        /// </summary>
        private void DrillTableUpdate()
        {
            if ( IsPrimitiveDefaults )
            {
                return;
            }

            DataObjects?.FirstOrDefault()?.Invalidate();
        }

        #endregion

        #region WPF Context

        /// <summary>
        /// Read through the base lookup and cast to the columns wrapper; null when that value is
        /// null.
        /// </summary>
        [HiddenForMultiselection]
        public ViewModelWrapperCollection<PcbDrillTableColumnWrapper> Columns
        {
            get
            {
                return ((PcbDrillTableColumnsWrapper)GetDataObjectPropertyValue(nameof(Columns)))?.Items;
            }
        }

        /// <summary>
        /// The base runs first so that DataObjects already holds the new selection when the columns
        /// are reloaded.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            RefreshColumns();
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so bindings to it stay valid; only
        /// its contents change.
        /// </summary>
        public ObservableCollection<PcbDrillTableColumnWrapper> SelectedColumns { get; }

        /// <summary>
        /// Raises a change notice only when the new value differs, which avoids redundant UI
        /// updates when the same column is focused again.
        /// </summary>
        [ViewGeneratorIgnore]
        public PcbDrillTableColumnWrapper FocusedColumn
        {
            get { return focusedColumn; }

            set
            {
                if ( focusedColumn != value )
                {
                    focusedColumn = value;
                    OnPropertyChanged(nameof(FocusedColumn));
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The dialog opens only when there is a first data object, but the service is told a
        /// dialog was presented in either case.
        /// </summary>
        private void ShowDrillSymbolsDialog()
        {
            var dataObject = DataObjects?.FirstOrDefault();

            dataObject?.ConfigureDrillSymbols();

            viewRepresentationService.ViewModelDialogPresented(this);
        }

        /// <summary>
        /// The columns are reloaded after the service call, because the columns dialog may have
        /// changed the data object's column set.
        /// </summary>
        private void ShowColumnsDialog()
        {
            var dataObject = DataObjects?.FirstOrDefault();

            dataObject?.ConfigureDrillTable();

            viewRepresentationService.ViewModelDialogPresented(this);

            RefreshColumns();
        }

        /// <summary>
        /// The order matters: the base reload runs first, then the columns are refreshed, and the
        /// font flag is computed last from the current DataObjects.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();

            RefreshColumns();

            hasUnavailableFonts = GetObjectsWithUnavailableFonts().Any();
        }

        /// <summary>
        /// Reloads the columns of the first data object only, and returns quietly when there is no
        /// data object or no columns.
        /// </summary>
        private void RefreshColumns()
        {
            var dataObject = DataObjects?.FirstOrDefault();
            if ( dataObject == null )
            {
                return;
            }

            dataObject.Columns?.Reload();
        }

        /// <summary>
        /// The column wrappers are cleaned up before the base cleanup, while Columns can still be
        /// resolved through the data objects.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            Columns?.Cleanup();
            base.ImmediateCleanupWrappers();
        }


        /// <summary>
        /// Anything that is not eMetric maps to eMetric, so this is a true swap only for the two
        /// units.
        /// </summary>
        private RT_PCB.TUnit InvertUnit(RT_PCB.TUnit unit)
        {
            return unit == RT_PCB.TUnit.eMetric ? RT_PCB.TUnit.eImperial : RT_PCB.TUnit.eMetric;
        }

        /// <summary>
        /// A lazy iterator. For each i it builds a string of i zeros, takes "0." plus all but one
        /// of them as the decimal prefix, and adds the fraction 1/1 followed by the zeros; for
        /// example, i=2 gives "00", "0.0" and then "0.01 (1/100)". When i is below 1 the string
        /// stays empty, and the label becomes "1 (1/1)".
        /// </summary>
        private IEnumerable<PrecisionWrapper> GetPrecisions(int from, int to)
        {
            for ( var i = @from; i <= to; i++ )
            {
                var zeroStr = string.Empty;
                if ( i >= 1 )
                {
                    zeroStr = zeroStr.PadLeft(i, '0');
                }

                var o = zeroStr.Length == 0 ? string.Empty : $"0.{zeroStr.Substring(1)}";

                yield return new PrecisionWrapper(i, $"{o}1 (1/1{zeroStr})");
            }
        }

        /// <summary>
        /// Matching uses a hash set of installed fonts, so it depends on FontNameWrapper's
        /// equality. For gerber output, only TrueType tables are checked; for CopyTo, every table
        /// is checked whatever its kind. With no data objects, an empty list is returned.
        /// </summary>
        public override List<ITextDataObject> GetObjectsWithUnavailableFonts(CheckFontFor checkFontFor = CheckFontFor.BuildGerber)
        {
            var installedFonts = new HashSet<FontNameWrapper>(FontNameWrapperHelper.GetInstalledFonts());

            return (DataObjects ?? Enumerable.Empty<PcbDrillTableDataObject>()).Where(o
                    => ( checkFontFor == CheckFontFor.CopyTo || o.TextKind == RT_PCB.TTextKind.eTrueType )
                       && !installedFonts.Contains(o.FontName))
                .Cast<ITextDataObject>().ToList();
        }

        /// <summary>
        /// Always true for drill tables, whether or not there are messages to show.
        /// </summary>
        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// A message is needed only when the host supports saving TrueType fonts and the last
        /// reload found at least one missing font.
        /// </summary>
        public override bool HaveNotifications
        {
            get { return PcbHelper.IsOptionPcbTextTrueTypeFontSavingSupported() && hasUnavailableFonts; }
        }

        /// <summary>
        /// Yields at most one message, the shared missing-fonts instance, and nothing when
        /// HaveNotifications is false.
        /// </summary>
        public override IEnumerable<IPanelNotificationMessage> NotificationMessages
        {
            get
            {
                if ( !HaveNotifications )
                {
                    yield break;
                }

                yield return HasUnavailableFontsMessage.Instance;
            }
        }

        /// <summary>
        /// The enum values are boxed into an object array, so the list can be returned directly as
        /// possible values.
        /// </summary>
        private static readonly object[] TextKindPossibleValues =
            { (object)RT_PCB.TTextKind.eTrueType, RT_PCB.TTextKind.eStrokeFont, RT_PCB.TTextKind.eBarCode };

        #endregion


        #region Model

        /// <summary>
        /// Returns the enum default when no data objects are set. When switching to TrueType, the
        /// font name is updated before the kind is written, so the table never has the TrueType
        /// kind without a refreshed font.
        /// </summary>
        public RT_PCB.TTextKind TextKind
        {
            get
            {
                if ( DataObjectsInternal == null )
                {
                    return default(RT_PCB.TTextKind);
                }

                return (RT_PCB.TTextKind)GetDataObjectPropertyValue(nameof(TextKind));
            }
            set
            {
                if ( value == RT_PCB.TTextKind.eTrueType )
                {
                    UpdateFontName();
                }

                SetDataObjectPropertyValue(nameof(TextKind), value);
                OnPropertyChanged(nameof(TextKind));
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(PcbDrillTableDataObject);

        /// <summary>
        /// The cast runs lazily, when the sequence is enumerated, so an element of another type
        /// fails at that point rather than here. The setter skips assignment and notification when
        /// the same reference is set again.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<PcbDrillTableDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<PcbDrillTableDataObject>(); }

            set
            {
                if ( ReferenceEquals(DataObjectsInternal, value) )
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Drill Table";

        #endregion

        #region Drill Table

        /// <summary>
        /// The guard flag drops a write that arrives while SetLocked is still running, for example
        /// one raised from inside the data-object update. The finally block clears the flag even if
        /// the write throws, so later edits still go through.
        /// </summary>
        public bool Locked
        {
            get { return GetLocked(); }

            set
            {
                if ( supressLocked )
                {
                    return;
                }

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
        /// <summary>
        /// Guard flag for Locked; it is true only while SetLocked is running.
        /// </summary>
        private bool supressLocked;

        /// <summary>
        /// Exposed as a length, so the view converts it through the length converter. The guarded
        /// setter follows the same pattern as Locked.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }

            set
            {
                if ( supressX )
                {
                    return;
                }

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

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }

            set
            {
                if ( supressY )
                {
                    return;
                }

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

        /// <summary>
        /// Rotation uses a double-based converter and is hidden while the table is being placed.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> Rotation
        {
            get { return GetRotation(); }

            set
            {
                if ( supressRotation )
                {
                    return;
                }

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

        /// <summary>
        /// The setter's value is normally one of the wrappers from the first data object's
        /// GetAllDrillLayerPairs list.
        /// </summary>
        public PcbDrillTableDrillLayerPairWrapper DrillLayerPairs
        {
            get { return GetDrillLayerPairs(); }

            set
            {
                if ( supressDrillLayerPairs )
                {
                    return;
                }

                try
                {
                    supressDrillLayerPairs = true;
                    SetDrillLayerPairs(value);
                }
                finally
                {
                    supressDrillLayerPairs = false;
                }
            }
        }
        private bool supressDrillLayerPairs;

        [ConverterType("LengthConverter")]
        [DisplayName("Text Height")]
        public SmartNumericValue<int> TextHeight
        {
            get { return GetTextHeight(); }

            set
            {
                if ( supressTextHeight )
                {
                    return;
                }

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

        [ConverterType("LengthConverter")]
        [DisplayName("Text Width")]
        public SmartNumericValue<int> TextWidth
        {
            get { return GetTextWidth(); }

            set
            {
                if ( supressTextWidth )
                {
                    return;
                }

                try
                {
                    supressTextWidth = true;
                    SetTextWidth(value);
                }
                finally
                {
                    supressTextWidth = false;
                }
            }
        }
        private bool supressTextWidth;

        /// <summary>
        /// Used with stroke fonts; FontName is the font for TrueType text.
        /// </summary>
        public StrokeFontStyle FontId
        {
            get { return GetFontId(); }

            set
            {
                if ( supressFontId )
                {
                    return;
                }

                try
                {
                    supressFontId = true;
                    SetFontId(value);
                }
                finally
                {
                    supressFontId = false;
                }
            }
        }
        private bool supressFontId;

        /// <summary>
        /// The value is compared against the installed fonts by GetObjectsWithUnavailableFonts, but
        /// that check only happens on the next reload.
        /// </summary>
        public FontNameWrapper FontName
        {
            get { return GetFontName(); }

            set
            {
                if ( supressFontName )
                {
                    return;
                }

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

        public bool Bold
        {
            get { return GetBold(); }

            set
            {
                if ( supressBold )
                {
                    return;
                }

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

        public bool Italic
        {
            get { return GetItalic(); }

            set
            {
                if ( supressItalic )
                {
                    return;
                }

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

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> LineWidth
        {
            get { return GetLineWidth(); }

            set
            {
                if ( supressLineWidth )
                {
                    return;
                }

                try
                {
                    supressLineWidth = true;
                    SetLineWidth(value);
                }
                finally
                {
                    supressLineWidth = false;
                }
            }
        }
        private bool supressLineWidth;

        public bool IncludeTotal
        {
            get { return GetIncludeTotal(); }

            set
            {
                if ( supressIncludeTotal )
                {
                    return;
                }

                try
                {
                    supressIncludeTotal = true;
                    SetIncludeTotal(value);
                }
                finally
                {
                    supressIncludeTotal = false;
                }
            }
        }
        private bool supressIncludeTotal;

        public RT_PCB.TSmartUnionAlignmentType Alignment
        {
            get { return GetAlignment(); }

            set
            {
                if ( supressAlignment )
                {
                    return;
                }

                try
                {
                    supressAlignment = true;
                    SetAlignment(value);
                }
                finally
                {
                    supressAlignment = false;
                }
            }
        }
        private bool supressAlignment;

        /// <summary>
        /// Dual units and both precision views are derived from PrimaryUnits, so their bindings
        /// must be told to re-read after a change.
        /// </summary>
        private void OnPrimaryUnitsChanged()
        {
            OnPropertyChanged(nameof(DualUnits));
            OnPropertyChanged(nameof(PrimaryPrecision));
            OnPropertyChanged(nameof(DualPrecision));
        }

        /// <summary>
        /// The dependent notices are raised after the finally block, so they run only when the
        /// write actually took place and did not throw. A write ignored by the guard raises
        /// nothing.
        /// </summary>
        public RT_PCB.TUnit PrimaryUnits
        {
            get { return GetPrimaryUnits(); }

            set
            {
                if ( supressPrimaryUnits )
                {
                    return;
                }

                try
                {
                    supressPrimaryUnits = true;
                    SetPrimaryUnits(value);
                }
                finally
                {
                    supressPrimaryUnits = false;
                }

                OnPrimaryUnitsChanged();
            }
        }
        private bool supressPrimaryUnits;

        /// <summary>
        /// The guarded setter follows the same pattern as Locked; the getter falls back to false
        /// when there are no data objects.
        /// </summary>
        public bool UseSecondaryUnits
        {
            get { return GetUseSecondaryUnits(); }

            set
            {
                if ( supressUseSecondaryUnits )
                {
                    return;
                }

                try
                {
                    supressUseSecondaryUnits = true;
                    SetUseSecondaryUnits(value);
                }
                finally
                {
                    supressUseSecondaryUnits = false;
                }
            }
        }
        private bool supressUseSecondaryUnits;

        /// <summary>
        /// Setting this directly raises only its own name, not PrimaryPrecision or DualPrecision,
        /// even though they read through it.
        /// </summary>
        public PrecisionWrapper ImperialPrec
        {
            get { return GetImperialPrec(); }

            set
            {
                if ( supressImperialPrec )
                {
                    return;
                }

                try
                {
                    supressImperialPrec = true;
                    SetImperialPrec(value);
                }
                finally
                {
                    supressImperialPrec = false;
                }
            }
        }
        private bool supressImperialPrec;

        public PrecisionWrapper MetricPrec
        {
            get { return GetMetricPrec(); }

            set
            {
                if ( supressMetricPrec )
                {
                    return;
                }

                try
                {
                    supressMetricPrec = true;
                    SetMetricPrec(value);
                }
                finally
                {
                    supressMetricPrec = false;
                }
            }
        }
        private bool supressMetricPrec;

        /// <summary>
        /// Returns false with no data objects; otherwise the base value must be a boxed bool,
        /// because a cast from null would throw.
        /// </summary>
        private bool GetLocked()
        {
            if ( DataObjectsInternal == null )
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue(nameof(Locked));
        }

        /// <summary>
        /// The data objects are written first and the notice is raised afterwards, so bindings
        /// re-read the value that has already been stored.
        /// </summary>
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged(nameof(Locked));
        }

        /// <summary>
        /// Two steps: the object is unboxed as int, which needs an exact boxed int and fails on a
        /// long or a null, and is then converted to the smart numeric wrapper.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if ( DataObjectsInternal == null )
            {
                return default(SmartNumericValue<int>);
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(X));
        }

        /// <summary>
        /// Passes the wrapper itself rather than its number; converting it for the data objects is
        /// left to the base setter.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if ( DataObjectsInternal == null )
            {
                return default(SmartNumericValue<int>);
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// The stored value is unboxed as double, so a boxed int here would fail the cast even
        /// though the number would fit.
        /// </summary>
        private SmartNumericValue<double> GetRotation()
        {
            if ( DataObjectsInternal == null )
            {
                return default(SmartNumericValue<double>);
            }
            return (SmartNumericValue<double>)(double)GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        /// <summary>
        /// For this reference type the fallback is null, so bindings see no selection when nothing
        /// is loaded.
        /// </summary>
        private PcbDrillTableDrillLayerPairWrapper GetDrillLayerPairs()
        {
            if ( DataObjectsInternal == null )
            {
                return default(PcbDrillTableDrillLayerPairWrapper);
            }
            return (PcbDrillTableDrillLayerPairWrapper)GetDataObjectPropertyValue(nameof(DrillLayerPairs));
        }

        private void SetDrillLayerPairs(PcbDrillTableDrillLayerPairWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(DrillLayerPairs), newValue);
            OnPropertyChanged(nameof(DrillLayerPairs));
        }

        private SmartNumericValue<int> GetTextHeight()
        {
            if ( DataObjectsInternal == null )
            {
                return default(SmartNumericValue<int>);
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(TextHeight));
        }

        private void SetTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextHeight), newValue);
            OnPropertyChanged(nameof(TextHeight));
        }

        private SmartNumericValue<int> GetTextWidth()
        {
            if ( DataObjectsInternal == null )
            {
                return default(SmartNumericValue<int>);
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(TextWidth));
        }

        private void SetTextWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextWidth), newValue);
            OnPropertyChanged(nameof(TextWidth));
        }

        /// <summary>
        /// Returns the enum's zero value when no data objects are set.
        /// </summary>
        private StrokeFontStyle GetFontId()
        {
            if ( DataObjectsInternal == null )
            {
                return default(StrokeFontStyle);
            }
            return (StrokeFontStyle)GetDataObjectPropertyValue(nameof(FontId));
        }

        private void SetFontId(StrokeFontStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(FontId), newValue);
            OnPropertyChanged(nameof(FontId));
        }

        /// <summary>
        /// Null when no data objects are set; the installed-font check then has nothing to match
        /// for this view model.
        /// </summary>
        private FontNameWrapper GetFontName()
        {
            if ( DataObjectsInternal == null )
            {
                return default(FontNameWrapper);
            }
            return (FontNameWrapper)GetDataObjectPropertyValue(nameof(FontName));
        }

        private void SetFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(FontName), newValue);
            OnPropertyChanged(nameof(FontName));
        }

        private bool GetBold()
        {
            if ( DataObjectsInternal == null )
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue(nameof(Bold));
        }

        private void SetBold(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Bold), newValue);
            OnPropertyChanged(nameof(Bold));
        }

        private bool GetItalic()
        {
            if ( DataObjectsInternal == null )
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue(nameof(Italic));
        }

        private void SetItalic(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Italic), newValue);
            OnPropertyChanged(nameof(Italic));
        }

        private SmartNumericValue<int> GetLineWidth()
        {
            if ( DataObjectsInternal == null )
            {
                return default(SmartNumericValue<int>);
            }
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue(nameof(LineWidth));
        }

        private void SetLineWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        /// <summary>
        /// Returns false with no data objects; otherwise it unboxes the base value as bool.
        /// </summary>
        private bool GetIncludeTotal()
        {
            if ( DataObjectsInternal == null )
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue(nameof(IncludeTotal));
        }

        private void SetIncludeTotal(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IncludeTotal), newValue);
            OnPropertyChanged(nameof(IncludeTotal));
        }

        private RT_PCB.TSmartUnionAlignmentType GetAlignment()
        {
            if ( DataObjectsInternal == null )
            {
                return default(RT_PCB.TSmartUnionAlignmentType);
            }
            return (RT_PCB.TSmartUnionAlignmentType)GetDataObjectPropertyValue(nameof(Alignment));
        }

        private void SetAlignment(RT_PCB.TSmartUnionAlignmentType newValue)
        {
            SetDataObjectPropertyValue(nameof(Alignment), newValue);
            OnPropertyChanged(nameof(Alignment));
        }

        /// <summary>
        /// With no data objects this returns the enum's zero value, and the unit-dependent
        /// properties then choose between metric and imperial based on that value.
        /// </summary>
        private RT_PCB.TUnit GetPrimaryUnits()
        {
            if ( DataObjectsInternal == null )
            {
                return default(RT_PCB.TUnit);
            }
            return (RT_PCB.TUnit)GetDataObjectPropertyValue(nameof(PrimaryUnits));
        }

        /// <summary>
        /// The notice raised here covers only PrimaryUnits; the PrimaryUnits setter adds the
        /// notices for its dependent properties afterwards.
        /// </summary>
        private void SetPrimaryUnits(RT_PCB.TUnit newValue)
        {
            SetDataObjectPropertyValue(nameof(PrimaryUnits), newValue);
            OnPropertyChanged(nameof(PrimaryUnits));
        }

        private bool GetUseSecondaryUnits()
        {
            if ( DataObjectsInternal == null )
            {
                return default(bool);
            }
            return (bool)GetDataObjectPropertyValue(nameof(UseSecondaryUnits));
        }

        private void SetUseSecondaryUnits(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(UseSecondaryUnits), newValue);
            OnPropertyChanged(nameof(UseSecondaryUnits));
        }

        /// <summary>
        /// Null when no data objects are set, so PrimaryPrecision or DualPrecision may also read
        /// null.
        /// </summary>
        private PrecisionWrapper GetImperialPrec()
        {
            if ( DataObjectsInternal == null )
            {
                return default(PrecisionWrapper);
            }
            return (PrecisionWrapper)GetDataObjectPropertyValue(nameof(ImperialPrec));
        }

        private void SetImperialPrec(PrecisionWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(ImperialPrec), newValue);
            OnPropertyChanged(nameof(ImperialPrec));
        }

        private PrecisionWrapper GetMetricPrec()
        {
            if ( DataObjectsInternal == null )
            {
                return default(PrecisionWrapper);
            }
            return (PrecisionWrapper)GetDataObjectPropertyValue(nameof(MetricPrec));
        }

        /// <summary>
        /// Raises only MetricPrec; the precision views that read through it are not notified here.
        /// </summary>
        private void SetMetricPrec(PrecisionWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(MetricPrec), newValue);
            OnPropertyChanged(nameof(MetricPrec));
        }
        #endregion
    }
}
