/*
 * Backs the property panel for one or more layer stack table primitives on a PCB. Every editable
 * property reads and writes through GetDataObjectPropertyValue and SetDataObjectPropertyValue on
 * the current data objects, and each setter is wrapped in its own reentrancy flag. The column
 * commands toggle a column wrapper's IsVisible or move it, then call RefreshColumns.
 * RefreshColumns reloads the first data object's column collection and re-selects the previously
 * focused column by its SelectionKey. On reload, a cached flag records whether any object uses a
 * TrueType font that is not installed, and that flag drives the notification panel.
 */
using Melnotro.Controls.Wpf;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.FontsSubstitution;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Views;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Melnotro.Dxp.Interfaces;
using Melnotro.Edp.Interfaces;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties;
using Melnotro.Designer.InteractiveProperties.Views.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views
{
    /// <summary>
    /// Adds ITextViewModel to the PCB primitive base so the font-related members below serve the
    /// shared text-property handling.
    /// </summary>
    public class PcbLayerStackTableViewModel : PcbPrimitiveViewModel, ITextViewModel
    {
        /// <summary>
        /// Lists the only text kinds offered in the TextKind editor, returned as-is by
        /// GetPropertyPossibleValues. The array is static and shared by every instance, so callers
        /// must not modify the returned sequence.
        /// </summary>
        private static readonly object[] TextKindPossibleValues =
        {
            TTextKind.PositionalTrueTypeBalanced,
            TTextKind.PositionalTrueTypeTight,
            TTextKind.PositionalStrokeTight
        };

        public PcbLayerStackTableViewModel(INavigationPcbService navigationPcbService)
            : base(navigationPcbService)
        {
        }

        /// <summary>
        /// Returns a new list on each call: the table behavior plus the shared location behavior
        /// that the X, Y and Rotation properties rely on.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
            => new List<Type> { typeof(PcbLayerStackTableBehavior), typeof(LocationBehavior) };

        public override IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            // Matches on the property's name string, so the literals "TextKind" and "FontName"
            // must stay equal to the property names below. A rename would silently fall through to
            // the base lookup.
            switch (prop.Name)
            {
                case "TextKind":
                    return TextKindPossibleValues;
                case "FontName":
                    // Font choices are read from the installed fonts on every call, so fonts
                    // installed while the panel is open appear the next time the list is
                    // requested.
                    return FontNameWrapperHelper.GetInstalledFonts();
                default:
                    return base.GetPropertyPossibleValues(prop);
            }
        }

        /// <summary>
        /// Plain auto-properties: they are not stored on the data objects and raise no change
        /// notification.
        /// </summary>
        public bool TrueTypeSettingsFont { get; set; }
        public bool StrokeSettingsFont { get; set; }

        #region Columns
        private ICommand addColumnCommand;
        /// <summary>
        /// Created lazily and cached by ??=, so bindings always see the same command instance. The
        /// command parameter is the column chosen from the available list.
        /// </summary>
        public ICommand AddColumnCommand => addColumnCommand ??= new RelayCommand<PcbLayerStackTableColumnWrapper>(AddColumn, CanAddColumn);

        private bool CanAddColumn(PcbLayerStackTableColumnWrapper column)
        {
            // Disabled when no column is passed, or when the wrapper reports that it cannot be
            // shown.
            return column?.CanShow ?? false;
        }

        private void AddColumn(PcbLayerStackTableColumnWrapper column)
        {
            // The timing measurement is stopped in finally, so a failed add is still recorded
            // under the command's name.
            var recordTimeWatchLocal = StartRecordTime();
            try
            {
                column.IsVisible = true;
                // Refreshes with restoreColumns true so the column that had focus before the
                // reload is focused again afterwards.
                RefreshColumns(true);
            }
            finally
            {
                StopRecordTime(recordTimeWatchLocal, nameof(AddColumnCommand));
            }
        }

        private ICommand deleteColumnCommand;
        public ICommand DeleteColumnCommand => deleteColumnCommand ??= new SimpleCommand(DeleteColumn, CanDeleteColumn);

        private bool CanDeleteColumn()
        {
            // Enabled only by the focused column's CanHide. The selected columns are checked one
            // by one inside DeleteColumn.
            return currentColumn?.CanHide ?? false;
        }

        private void DeleteColumn()
        {
            var recordTimeWatchLocal = StartRecordTime();
            try
            {
                // With a non-empty multi-selection, every selected column that can be hidden is
                // hidden and the others are skipped. Only with no selection does the focused
                // column alone get hidden; that branch depends on CanDeleteColumn having found a
                // non-null current column.
                if (selectedColumns != null && selectedColumns.Count > 0)
                {
                    // OfType also drops null entries from the set before the loop reads CanHide.
                    var selectedColumnsCopy = selectedColumns.OfType<PcbLayerStackTableColumnWrapper>();
                    foreach (var selectedColumn in selectedColumnsCopy)
                    {
                        if (selectedColumn.CanHide)
                        {
                            selectedColumn.IsVisible = false;
                        }
                    }
                }
                else
                {
                    currentColumn.IsVisible = false;
                }

                RefreshColumns(true);
            }
            finally
            {
                StopRecordTime(recordTimeWatchLocal, nameof(DeleteColumnCommand));
            }
        }

        private ICommand moveColumnUpCommand;
        public ICommand MoveColumnUpCommand => moveColumnUpCommand ??= new SimpleCommand(MoveColumnUp, CanMoveColumnUp);

        private bool CanMoveColumnUp()
        {
            // Needs exactly one selected column. A null selection set yields a null Count, which
            // compares unequal to 1, so the command is disabled.
            return selectedColumns?.Count == 1 && currentColumn != null && currentColumn.CanMoveUp;
        }

        private void MoveColumnUp()
        {
            var recordTimeWatchLocal = StartRecordTime();
            try
            {
                // The wrapper moves itself. The refresh then re-finds it by SelectionKey, so focus
                // follows the column to its new position.
                currentColumn?.MoveUp();
                RefreshColumns(true);
            }
            finally
            {
                StopRecordTime(recordTimeWatchLocal, nameof(MoveColumnUpCommand));
            }
        }

        private ICommand moveColumnDownCommand;
        public ICommand MoveColumnDownCommand => moveColumnDownCommand ??= new SimpleCommand(MoveColumnDown, CanMoveColumnDown);

        private bool CanMoveColumnDown()
        {
            // Same rule as moving up: one selected column, and the focused column must report that
            // it can move down.
            return selectedColumns?.Count == 1 && currentColumn != null && currentColumn.CanMoveDown;
        }

        private void MoveColumnDown()
        {
            var recordTimeWatchLocal = StartRecordTime();
            try
            {
                // The wrapper moves itself down, and the refresh after it keeps focus on the moved
                // column by its SelectionKey.
                currentColumn?.MoveDown();
                RefreshColumns(true);
            }
            finally
            {
                StopRecordTime(recordTimeWatchLocal, nameof(MoveColumnDownCommand));
            }
        }

        /// <summary>
        /// Reads the "Columns" property of the data objects and returns its Items. The result is
        /// null when no value comes back, which is why callers use ?. on Columns.
        /// </summary>
        [HiddenForMultiselection]
        public ViewModelWrapperCollection<PcbLayerStackTableColumnWrapper> Columns => ((PcbLayerStackTableColumnsWrapper) GetDataObjectPropertyValue(nameof(Columns)))?.Items;

        /// <summary>
        /// Reads the same "Columns" property but returns AvailableItems. This property has no
        /// setter, so its change notification is raised by RefreshColumns.
        /// </summary>
        public ViewModelWrapperCollection<PcbLayerStackTableColumnWrapper> AvailableColumns => ((PcbLayerStackTableColumnsWrapper) GetDataObjectPropertyValue(nameof(Columns)))?.AvailableItems;

        protected override void OnDataObjectsChanged()
        {
            // The base update runs first so that RefreshColumns reloads the columns of the new
            // objects, not the old ones.
            base.OnDataObjectsChanged();
            RefreshColumns(true);
        }

        private PcbLayerStackTableColumnWrapper currentColumn;
        [ViewGeneratorIgnore]
        public PcbLayerStackTableColumnWrapper CurrentColumn
        {
            // Held as a field rather than on a data object; it only tracks which column row has
            // focus in the view.
            get => currentColumn;
            set
            {
                // Raises PropertyChanged only when the new value differs by !=, so restoring the
                // same focused column does not notify.
                if (value != currentColumn)
                {
                    currentColumn = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Starts as an empty set, but the public setter accepts null, so every reader checks for
        /// null first.
        /// </summary>
        private ObservableHashSet<PcbLayerStackTableColumnWrapper> selectedColumns = new ObservableHashSet<PcbLayerStackTableColumnWrapper>();
        [ViewGeneratorIgnore]
        public ObservableHashSet<PcbLayerStackTableColumnWrapper> SelectedColumns
        {
            get => selectedColumns;
            set
            {
                selectedColumns = value;
                OnPropertyChanged();
            }
        }

        protected override void OnReload()
        {
            // The focused column is captured before base.OnReload, because the reload may replace
            // the column wrappers.
            var buf = CurrentColumn;
            base.OnReload();

            // Refreshes without restoring, because the column saved before base.OnReload is
            // restored explicitly on the next line instead of the one present after it.
            RefreshColumns();
            RestoreFocusedColumn(buf);

            // Caches the unavailable-font state with the default TrueTypeText check.
            // HaveNotifications reads this cache, so it changes only on the next reload.
            hasUnavailableFonts = GetObjectsWithUnavailableFonts().Any();
        }

        private void RefreshColumns(bool restoreColumns = false)
        {
            // Captured before Reload, which may rebuild the wrappers that CurrentColumn points to.
            var buf = CurrentColumn;
            // Only the first data object's column collection is reloaded. With several objects
            // selected, the others keep their current columns.
            DataObjects?.FirstOrDefault()?.Columns?.Reload();

            if (restoreColumns)
            {
                RestoreFocusedColumn(buf);
            }

            // Columns raises no notification here; only AvailableColumns is signalled after the
            // reload.
            OnPropertyChanged(nameof(AvailableColumns));
        }

        private void RestoreFocusedColumn(PcbLayerStackTableColumnWrapper oldFocusedColumn)
        {
            // Does nothing when there are no columns or nothing was focused, leaving both
            // selection and focus untouched.
            if (Columns?.Count > 0 && oldFocusedColumn != null)
            {
                SelectedColumns.Clear();
                // Matches by SelectionKey because the reloaded wrappers can be new instances. For
                // example, if the old focus had key K and the rebuilt list holds a new wrapper
                // with key K, that wrapper becomes CurrentColumn and the only member of
                // SelectedColumns. If no column has key K, CurrentColumn becomes null.
                CurrentColumn = Columns.FirstOrDefault(x => x.SelectionKey == oldFocusedColumn.SelectionKey);
                SelectedColumns.Add(CurrentColumn);
            }
        }
        #endregion

        /// <summary>
        /// Written only by OnReload and read by HaveNotifications.
        /// </summary>
        private bool hasUnavailableFonts;

        public override List<ITextDataObject> GetObjectsWithUnavailableFonts(CheckFontFor checkFontFor = CheckFontFor.TrueTypeText)
        {
            // A HashSet of installed fonts makes each Contains check a hash lookup. It uses
            // FontNameWrapper's Equals and GetHashCode.
            var installedFonts = new HashSet<FontNameWrapper>(FontNameWrapperHelper.GetInstalledFonts());

            // With the default CheckFontFor.TrueTypeText, only objects whose TextKind is
            // PositionalTrueTypeBalanced are tested. TrueTypeAndStrokeTexts tests every object.
            // For example, an object with PositionalStrokeTight and an uninstalled font is
            // returned only under TrueTypeAndStrokeTexts. A null DataObjects gives an empty list.
            return (DataObjects ?? Enumerable.Empty<PcbLayerStackTableDataObject>()).Where(o => (checkFontFor == CheckFontFor.TrueTypeAndStrokeTexts ||
                                           o.TextKind == TTextKind.PositionalTrueTypeBalanced) && !installedFonts.Contains(o.FontName)).Cast<ITextDataObject>().ToList();
        }

        #region Panel notifications
        [ViewGeneratorIgnore]
        public override bool UseNotificationsPanel => true;

        /// <summary>
        /// Both conditions must hold. The option check runs on every read, while the font state
        /// comes from the cache set in OnReload.
        /// </summary>
        public override bool HaveNotifications => PcbHelper.IsOptionPcbTextTrueTypeFontSavingSupported() && hasUnavailableFonts;

        /// <summary>
        /// An iterator, so HaveNotifications is evaluated only when the sequence is enumerated. It
        /// yields at most one message, the shared HasUnavailableFontsMessage instance.
        /// </summary>
        public override IEnumerable<IPanelNotificationMessage> NotificationMessages
        {
            get
            {
                if (HaveNotifications)
                {
                    yield return HasUnavailableFontsMessage.Instance;
                }
            }
        }
        #endregion

        public TTextKind TextKind
        {
            // Falls back to PositionalTrueTypeTight when no data objects are set. Otherwise the
            // stored value is unboxed directly as a TTextKind.
            get => DataObjectsInternal == null ? TTextKind.PositionalTrueTypeTight : (TTextKind) GetDataObjectPropertyValue(nameof(TextKind));
            set
            {
                // Only switching to PositionalTrueTypeBalanced calls UpdateFontName, and it does
                // so before the new kind is written to the data objects. This setter has no
                // reentrancy flag, unlike the properties below.
                if (value == TTextKind.PositionalTrueTypeBalanced)
                {
                    UpdateFontName();
                }

                SetDataObjectPropertyValue(nameof(TextKind), value);
                OnPropertyChanged();
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType { get; } = typeof(PcbLayerStackTableDataObject);

        [ViewGeneratorIgnore]
        public new IEnumerable<PcbLayerStackTableDataObject> DataObjects
        {
            get => this.DataObjectsInternal?.Cast<PcbLayerStackTableDataObject>();
            set
            {
                // Compares by reference, so assigning the same sequence again raises no
                // notification.
                if (DataObjectsInternal == value)
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Layer Stack Table";
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => nameof(Layer);

        /// <summary>
        /// Layer is exposed as a wrapper object, not the raw layer; the conversion in both
        /// directions happens in GetLayer and SetLayer.
        /// </summary>
        public IBaseWrapper Layer
        {
            get => GetLayer();
            set
            {                
                // While SetLayer runs, supressLayer is true, so any nested write to Layer is
                // ignored, for example a binding writing back in response to the change
                // notification. The finally block clears the flag even when SetLayer throws,
                // otherwise Layer could never be set again.
                if (!supressLayer)
                {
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
        }
        /// <summary>
        /// True only for the duration of one SetLayer call.
        /// </summary>
        private bool supressLayer;        

        public bool Locked
        {
            get => GetLocked();
            set
            {                
                // Same reentrancy guard as Layer: a nested write while SetLocked runs is ignored,
                // and finally resets the flag.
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
        private bool supressLocked;        

        /// <summary>
        /// Shown through the length converter; the stored value is an int coordinate read in GetX.
        /// </summary>
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> X
        {
            get => GetX();
            set
            {                
                // Same guard pattern: supressX blocks nested writes to X until SetX returns or
                // throws.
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
        private bool supressX;        

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {                
                // supressY blocks nested writes to Y while SetY runs; finally always clears it.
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
        private bool supressY;        

        /// <summary>
        /// Uses the double converter because rotation is stored as a double. HiddenWhenPlacing
        /// marks it for hiding while a primitive is being placed.
        /// </summary>
        [ConverterType("SmartNumericDoubleConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<double> Rotation
        {
            get => GetRotation();
            set
            {                
                // supressRotation blocks nested writes while SetRotation runs.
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
        private bool supressRotation;        

        /// <summary>
        /// DisplayName gives the label shown in the grid; the value is an int length shown through
        /// the length converter.
        /// </summary>
        [DisplayName("Text Height")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> TextHeight
        {
            get => GetTextHeight();
            set
            {                
                // supressTextHeight blocks nested writes while SetTextHeight runs.
                if (!supressTextHeight)
                {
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
        }
        private bool supressTextHeight;        

        [DisplayName("Text Width")]
        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> TextWidth
        {
            get => GetTextWidth();
            set
            {                
                // supressTextWidth blocks nested writes while SetTextWidth runs.
                if (!supressTextWidth)
                {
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
        }
        private bool supressTextWidth;        

        /// <summary>
        /// The stroke font style. Its default when nothing is selected is set in GetFontId.
        /// </summary>
        public StrokeFontStyle FontId
        {
            get => GetFontId();
            set
            {                
                // supressFontId blocks nested writes while SetFontId runs.
                if (!supressFontId)
                {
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
        }
        private bool supressFontId;        

        /// <summary>
        /// FontName is checked against the installed fonts by GetObjectsWithUnavailableFonts, and
        /// its choices come from GetPropertyPossibleValues.
        /// </summary>
        public FontNameWrapper FontName
        {
            get => GetFontName();
            set
            {                
                // supressFontName blocks nested writes while SetFontName runs.
                if (!supressFontName)
                {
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
        }
        private bool supressFontName;        

        public bool Bold
        {
            get => GetBold();
            set
            {                
                // supressBold blocks nested writes while SetBold runs.
                if (!supressBold)
                {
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
        }
        private bool supressBold;        

        public bool Italic
        {
            get => GetItalic();
            set
            {                
                // supressItalic blocks nested writes while SetItalic runs.
                if (!supressItalic)
                {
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
        }
        private bool supressItalic;        

        [ConverterType("LengthConverter")]
        public SmartNumericValue<int> LineWidth
        {
            get => GetLineWidth();
            set
            {                
                // supressLineWidth blocks nested writes while SetLineWidth runs.
                if (!supressLineWidth)
                {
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
        }
        private bool supressLineWidth;        

        public TSmartUnionAlignmentType Alignment
        {
            get => GetAlignment();
            set
            {                
                // supressAlignment blocks nested writes while SetAlignment runs.
                if (!supressAlignment)
                {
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
        }
        private bool supressAlignment;        

        public TUnit Units
        {
            get => GetUnits();
            set
            {                
                // supressUnits blocks nested writes while SetUnits runs.
                if (!supressUnits)
                {
                    try
                    {
                        supressUnits = true;
                        SetUnits(value);
                    }
                    finally
                    {
                        supressUnits = false;
                    }
                }
            }
        }
        private bool supressUnits;        

        public bool IsDrawMap
        {
            get => GetIsDrawMap();
            set
            {                
                // supressIsDrawMap blocks nested writes while SetIsDrawMap runs.
                if (!supressIsDrawMap)
                {
                    try
                    {
                        supressIsDrawMap = true;
                        SetIsDrawMap(value);
                    }
                    finally
                    {
                        supressIsDrawMap = false;
                    }
                }
            }
        }
        private bool supressIsDrawMap;        

        public int BoardMapScale
        {
            get => GetBoardMapScale();
            set
            {                
                // supressBoardMapScale blocks nested writes while SetBoardMapScale runs.
                if (!supressBoardMapScale)
                {
                    try
                    {
                        supressBoardMapScale = true;
                        SetBoardMapScale(value);
                    }
                    finally
                    {
                        supressBoardMapScale = false;
                    }
                }
            }
        }
        private bool supressBoardMapScale;        

        public bool ShowTotalThickness
        {
            get => GetShowTotalThickness();
            set
            {                
                // supressShowTotalThickness blocks nested writes while SetShowTotalThickness runs.
                if (!supressShowTotalThickness)
                {
                    try
                    {
                        supressShowTotalThickness = true;
                        SetShowTotalThickness(value);
                    }
                    finally
                    {
                        supressShowTotalThickness = false;
                    }
                }
            }
        }
        private bool supressShowTotalThickness;        

        private IBaseWrapper GetLayer()
        {
            // A null value takes the base's empty-selection placeholder for the Layer list. Any
            // other value is wrapped as a PCB layer, with a new wrapper built on every read.
            object layerValue = GetDataObjectPropertyValue(nameof(Layer));
            if (layerValue == null)
            {
                return GetEmptySelectionForExternalListProperty(nameof(Layer)) as IBaseWrapper;
            }

            var newWrapper = WrapExternalObject(layerValue, BaseWrapperType.PcbLayer);
            return newWrapper;
        }

        private void SetLayer(IBaseWrapper newValue)
        {
            // Stores the layer object held inside the wrapper, not the wrapper itself. A null
            // wrapper clears the layer.
            SetDataObjectPropertyValue(nameof(Layer), newValue == null ? null : newValue.WrappedObject);
            OnPropertyChanged();
        }

        private bool GetLocked()
        {
            // Returns false when no data objects are set. Otherwise the value is unboxed directly,
            // so the data object property must yield a bool.
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool) GetDataObjectPropertyValue(nameof(Locked));
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Locked), newValue);
            OnPropertyChanged();
        }

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Unboxes the stored value as an int, then converts it with SmartNumericValue<int>'s
            // explicit conversion. With no data objects the result is null.
            return (SmartNumericValue<int>) (int) GetDataObjectPropertyValue(nameof(X));
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            // Passes the SmartNumericValue itself, even though the getter reads back a plain int.
            // Turning it into a stored value is left to SetDataObjectPropertyValue.
            SetDataObjectPropertyValue(nameof(X), newValue);
            OnPropertyChanged();
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Same read path as X: unbox as int, then convert; null when no data objects.
            return (SmartNumericValue<int>) (int) GetDataObjectPropertyValue(nameof(Y));
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(Y), newValue);
            OnPropertyChanged();
        }

        private SmartNumericValue<double> GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Rotation is unboxed as a double before conversion, matching the double converter on
            // the property.
            return (SmartNumericValue<double>) (double) GetDataObjectPropertyValue(nameof(Rotation));
        }

        private void SetRotation(SmartNumericValue<double> newValue)
        {
            SetDataObjectPropertyValue(nameof(Rotation), newValue);
            OnPropertyChanged();
        }

        private SmartNumericValue<int> GetTextHeight()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Text height is unboxed as an int and converted, like the other length values.
            return (SmartNumericValue<int>) (int) GetDataObjectPropertyValue(nameof(TextHeight));
        }

        private void SetTextHeight(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextHeight), newValue);
            OnPropertyChanged();
        }

        private SmartNumericValue<int> GetTextWidth()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Text width is unboxed as an int and converted; null when no data objects.
            return (SmartNumericValue<int>) (int) GetDataObjectPropertyValue(nameof(TextWidth));
        }

        private void SetTextWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(TextWidth), newValue);
            OnPropertyChanged();
        }

        private StrokeFontStyle GetFontId()
        {
            if (DataObjectsInternal == null)
            {
                // Falls back to StrokeFontStyle.Default when no data objects are set.
                return StrokeFontStyle.Default;
            }

            return (StrokeFontStyle) GetDataObjectPropertyValue(nameof(FontId));
        }

        private void SetFontId(StrokeFontStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(FontId), newValue);
            OnPropertyChanged();
        }

        private FontNameWrapper GetFontName()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // A direct reference cast, so a null stored value passes through as null.
            return (FontNameWrapper) GetDataObjectPropertyValue(nameof(FontName));
        }

        private void SetFontName(FontNameWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(FontName), newValue);
            OnPropertyChanged();
        }

        private bool GetBold()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            // Falls back to false with no data objects; otherwise the value is unboxed as a bool.
            return (bool) GetDataObjectPropertyValue(nameof(Bold));
        }

        private void SetBold(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Bold), newValue);
            OnPropertyChanged();
        }

        private bool GetItalic()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            // Same unboxing rule as Bold.
            return (bool) GetDataObjectPropertyValue(nameof(Italic));
        }

        private void SetItalic(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(Italic), newValue);
            OnPropertyChanged();
        }

        private SmartNumericValue<int> GetLineWidth()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Line width follows the int length pattern of X and Y.
            return (SmartNumericValue<int>) (int) GetDataObjectPropertyValue(nameof(LineWidth));
        }

        private void SetLineWidth(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(LineWidth), newValue);
            OnPropertyChanged();
        }

        private TSmartUnionAlignmentType GetAlignment()
        {
            if (DataObjectsInternal == null)
            {
                // Falls back to TextBottomLeft alignment when no data objects are set.
                return TSmartUnionAlignmentType.TextBottomLeft;
            }

            return (TSmartUnionAlignmentType) GetDataObjectPropertyValue(nameof(Alignment));
        }

        private void SetAlignment(TSmartUnionAlignmentType newValue)
        {
            SetDataObjectPropertyValue(nameof(Alignment), newValue);
            OnPropertyChanged();
        }

        private TUnit GetUnits()
        {
            if (DataObjectsInternal == null)
            {
                // Falls back to TUnit.Mil when no data objects are set.
                return TUnit.Mil;
            }

            return (TUnit) GetDataObjectPropertyValue(nameof(Units));
        }

        private void SetUnits(TUnit newValue)
        {
            SetDataObjectPropertyValue(nameof(Units), newValue);
            OnPropertyChanged();
        }

        private bool GetIsDrawMap()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            // Falls back to false with no data objects; otherwise the value is unboxed as a bool.
            return (bool) GetDataObjectPropertyValue(nameof(IsDrawMap));
        }

        private void SetIsDrawMap(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(IsDrawMap), newValue);
            OnPropertyChanged();
        }

        private int GetBoardMapScale()
        {
            if (DataObjectsInternal == null)
            {
                // Falls back to 0 with no data objects, so a 0 scale is returned both for an empty
                // selection and for a stored 0.
                return 0;
            }

            return (int) GetDataObjectPropertyValue(nameof(BoardMapScale));
        }

        private void SetBoardMapScale(int newValue)
        {
            SetDataObjectPropertyValue(nameof(BoardMapScale), newValue);
            OnPropertyChanged();
        }

        private bool GetShowTotalThickness()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            // Falls back to false with no data objects; otherwise the value is unboxed as a bool.
            return (bool) GetDataObjectPropertyValue(nameof(ShowTotalThickness));
        }

        private void SetShowTotalThickness(bool newValue)
        {
            // Writes the flag to the data objects, then notifies so bound views re-read it through
            // GetShowTotalThickness.
            SetDataObjectPropertyValue(nameof(ShowTotalThickness), newValue);
            OnPropertyChanged();
        }
    }
}
