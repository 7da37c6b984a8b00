/*
 * Presents one or more schematic harness connector data objects as a set of bindable properties
 * for a property inspector. Every public property reads through GetDataObjectPropertyValue and
 * writes through SetDataObjectPropertyValue using a string key, then raises PropertyChanged under
 * the view-model name. A per-property flag drops nested writes that arrive while that property's
 * own setter is still running. Harness entries are handled by a child
 * SchHarnessEntryCollectionViewModel that this class creates, reloads, disposes and suspends along
 * with its own lifecycle, saving and restoring the entry selection around each reload. The
 * connector type font is exposed as a wrapper whose edits come back through
 * ProcessWrapperPropertyChange and are pushed into every selected data object.
 */
using Autofac;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.DataModel;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Edp.Classes;
using Melnotro.Edp.Classes.Utils;
using DevExpress.Mvvm.Native;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Melnotro.Edp.Interfaces;
using Melnotro.Edp.PartSearch.Interfaces;
using Melnotro.Edp.UI;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// View model for the harness connector inspector. It extends the shared graphical object view
    /// model with harness entries, connector type placement and font, and navigation through the
    /// injected schematic navigation service.
    /// </summary>
    [WarmUp]
    public class SchHarnessConnectorViewModel : SchGraphicalObjectViewModel, INavigableViewModel
    {
        #region reentrant property protection

        /// <summary>
        /// Each flag guards one property setter. It is true only while the matching SetXxx call
        /// runs and is cleared in a finally block, so a write to the same property arriving
        /// meanwhile (for example from a binding reacting to the PropertyChanged raised inside
        /// SetXxx) is ignored instead of recursing. The flags are independent, so setting X can
        /// still change Y.
        /// </summary>
        bool supressX;
        bool supressY;
        bool supressRotation;
        bool supressXSize;
        bool supressYSize;
        bool supressPrimaryConnectionPosition;
        bool supressLineWidth;
        bool supressColor;
        bool supressAreaColor;
        bool supressHarnessType;
        bool supressShowName;
        bool supressLocked;
        bool supressTextStyle;
        bool supressConnectorTypeX;
        bool supressConnectorTypeY;
        bool supressConnectorTypeAutoposition;
        bool supressConnectorTypeRotation;
        #endregion //reentrant property protection

        /// <summary>
        /// Injected through the constructor and used only by NavigateToConnectorType.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        /// <summary>
        /// Backing field for NavigateToObjectCommand; it stays null until the command is first
        /// read.
        /// </summary>
        private ICommand navigateToObjectCommand;

        #region constructor

        /// <summary>
        /// The entry collection view model is created here with this instance as its owner, so it
        /// already exists when OnReload, SuspendCommands or ImmediateCleanupWrappers reach it.
        /// </summary>
        public SchHarnessConnectorViewModel(INavigationSchService navigationSchService)
        {
            this.navigationSchService = navigationSchService;
            EntryCollectionViewModel = new SchHarnessEntryCollectionViewModel(this);
        }

        public bool SchHarnessConnectorImage { get; set; }

        #endregion // constructor

        /// <summary>
        /// Casts whatever the base lookup returns for the "Entries" key directly; a null lookup
        /// result therefore gives null.
        /// </summary>
        public SchHarnessEntryWrapperCollection Entries => (SchHarnessEntryWrapperCollection)GetDataObjectPropertyValue("Entries");

        /// <summary>
        /// Only the first data object is asked to resolve the nested object. With DataObjects null
        /// or empty, focusResult is null and nothing changes. On true, a returned property name
        /// moves inspector focus, and if multi-selection is required the entry grid selection is
        /// replaced by the resolved object.
        /// </summary>
        public override void FocusNestedObject(object nestedObject)
        {
            string nestedObjectPropertyName = null;
            bool nestedObjectMultiSelectionRequired = false;
            object nestedObjectForSelection = null;
            bool? focusResult = DataObjects?.FirstOrDefault()?.GetNestedObjectForFocus(nestedObject, out nestedObjectPropertyName, out nestedObjectMultiSelectionRequired, out nestedObjectForSelection);
            if (focusResult is true)
            {
                if (nestedObjectPropertyName != null)
                {
                    this.FocusedPropertyName = nestedObjectPropertyName;
                }

                if (nestedObjectMultiSelectionRequired)
                {
                    // Clearing first makes the resolved entry the only selected row instead of
                    // adding it to an existing selection.
                    this.EntryCollectionViewModel.Items.SelectedItems.Clear();
                    this.EntryCollectionViewModel.Items.SelectedItems.Add(nestedObjectForSelection as ISchHarnessEntry);
                }
            }
        }

        /// <summary>
        /// Child view model for the harness entry grid; as a getter-only property it is assigned
        /// once in the constructor and lives as long as this object.
        /// </summary>
        [HiddenForMultiselection]
        public SchHarnessEntryCollectionViewModel EntryCollectionViewModel { get; }

        /// <summary>
        /// Suspension is forwarded to the entry collection after the base call, so the entry grid's
        /// commands pause together with this view model's own; ResumeCommands mirrors this in the
        /// same order.
        /// </summary>
        public override void SuspendCommands()
        {
            base.SuspendCommands();
            EntryCollectionViewModel.SuspendCommands();
        }

        public override void ResumeCommands()
        {
            base.ResumeCommands();
            EntryCollectionViewModel.ResumeCommands();
        }

        /// <summary>
        /// The order matters. The entry selection is saved and the items are cleared before
        /// base.OnReload rebuilds the data, then change notification lets bindings read the new
        /// entries, and only then is the saved selection restored. If restoring reports failure,
        /// SelectFirstAvailableItem is used instead.
        /// </summary>
        protected override void OnReload()
        {
            if (EntryCollectionViewModel.IsEditing)
            {
                //Don't refresh collection while editing. To solve this problem we have to drop all Edit mode from mouse handler
                return;
            }

            // With no items there is no selection to preserve, so saving and clearing are skipped.
            if (EntryCollectionViewModel.IsItems)
            {
                EntryCollectionViewModel.SaveSelectedItems();
                EntryCollectionViewModel.ClearItems();
            }

            // The base reload runs only after the old entry items are gone, so the collection is
            // never refreshed while still holding stale wrappers.
            base.OnReload();

            // Raised after the base reload so that the restore step below works against the
            // entries bindings now see.
            EntryCollectionViewModel.NotifyPropertiesChanged();

            if (!EntryCollectionViewModel.RestoreSelectedItems())
            {
                //Select first available item, if exists
                EntryCollectionViewModel.SelectFirstAvailableItem();
            }
        }

        /// <summary>
        /// Base wrappers are cleaned up first, then the entry items are disposed, with null passed
        /// as the DisposeItems argument.
        /// </summary>
        public override void ImmediateCleanupWrappers()
        {
            base.ImmediateCleanupWrappers();
            EntryCollectionViewModel.DisposeItems(null);
        }

        /// <summary>
        /// The SmartNumericValue coordinates are cast to int before formatting. Together with
        /// rotation, autoposition, the defined flag and the current measurement system, they
        /// produce the single text shown for the connector type position.
        /// </summary>
        public string ConnectorTypePositionDisplayText => SchHelper.PositionDisplayText((int)ConnectorTypeX, (int)ConnectorTypeY, ConnectorTypeRotation, ConnectorTypeAutoposition, ConnectorTypePositionValueDefined, MeasurementSystem);

        /// <summary>
        /// True only when all four connector type position properties have a defined value; one
        /// undefined property makes the whole position undefined, and that flag is passed on to the
        /// display text.
        /// </summary>
        public bool ConnectorTypePositionValueDefined => IsPropertyValueDefined(nameof(ConnectorTypeX)) && IsPropertyValueDefined(nameof(ConnectorTypeY)) && IsPropertyValueDefined(nameof(ConnectorTypeRotation)) && IsPropertyValueDefined(nameof(ConnectorTypeAutoposition));

        /// <summary>
        /// This override and OnDataObjectsChanging form a pair. The font wrapper registration is
        /// removed before the data objects change and re-created under the same name afterwards, so
        /// wrapper edits are reported against the current set.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            // Registers the font wrapper read from the new data objects, after
            // base.OnDataObjectsChanged has switched them.
            this.WrapperInspect(nameof(ConnectorTypeFont), ConnectorTypeFont);
        }

        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            this.RemoveWrapperInspect(nameof(ConnectorTypeFont));
        }

        /// <summary>
        /// Only the ConnectorTypeFont wrapper is handled; any other view-model property name falls
        /// through the switch and is ignored here.
        /// </summary>
        public override void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {
            switch (viewModelPropertyName)
            {
                case nameof(ConnectorTypeFont):
                    {
                        // The changed wrapper property is applied to every data object in turn,
                        // not just the first one.
                        foreach (var dataObject in DataObjects)
                        {
                            // The delegates are bound to this particular data object, so
                            // SetWrapperFont writes the font id and color back into the object
                            // currently being visited.
                            var setFontIdFunc = new Action<int>(dataObject.SetConnectorTypeFontId);
                            var setColorFunc = new Action<uint>(dataObject.SetConnectorTypeColor);
                            var dataObjectValue = dataObject.ConnectorTypeFont;
                            // The data object's current font is passed as the reference value
                            // alongside the edited wrapper and the name of the wrapper property
                            // that changed.
                            SchFontWrapper.SetWrapperFont(wrapperPropertyName, (SchFontWrapper)wrapper, dataObjectValue, setColorFunc, setFontIdFunc);
                        }
                    }
                    break;
            }
        }

        #region commands

        /// <summary>
        /// Created on first access and cached, so bindings get the same command instance every
        /// time.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand(DoNavigateToObjectCommand, CanDoNavigateToObjectCommand, "NavigateToObjectCommand", this));
        private void DoNavigateToObjectCommand(object parameter)
        {
            NavigateToConnectorType();
        }

        /// <summary>
        /// Always returns true; whether navigation is offered is exposed separately through
        /// CanNavigateToObject.
        /// </summary>
        private bool CanDoNavigateToObjectCommand(object parameter)
        {
            return true;
        }

        private void NavigateToConnectorType()
        {
            // Navigates with the whole data object set and an empty parameter string.
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, string.Empty);
        }

        /// <summary>
        /// Navigation is blocked while placing, while editing primitive defaults, while dragging,
        /// or in dialog mode.
        /// </summary>
        public bool CanNavigateToObject => !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// CanNavigateToObject is computed on read, so this notification makes bindings re-evaluate
        /// it when dragging changes.
        /// </summary>
        protected override void OnDraggingChanged()
        {
            OnPropertyChanged(nameof(CanNavigateToObject));
        }

        #endregion commands

        /// <summary>
        /// HarnessType values get SpecialSymbolConverter.Default as post-process converter; every
        /// other property name gets null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == nameof(HarnessType))
            {
                return SpecialSymbolConverter.Default;
            }

            return null;
        }

        #region apply to all objects data

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchHarnessConnectorDataObject);

        /// <summary>
        /// Hides the base DataObjects with a typed view.
        /// </summary>
        [ViewGeneratorIgnore]
        public new IEnumerable<SchHarnessConnectorDataObject> DataObjects
        {
            // LINQ Cast is deferred, so an element of another type throws only when the sequence
            // is enumerated; a null internal collection gives null.
            get => base.DataObjectsInternal?.Cast<SchHarnessConnectorDataObject>();
            set
            {
                // Compared by reference, so assigning the same collection instance raises no
                // PropertyChanged, while a different collection with equal contents does.
                if (ReferenceEquals(base.DataObjectsInternal, value))
                {
                    return;
                }

                base.DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Harness Connector";

        #endregion

        #region public properties

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
            // Setter pattern shared by every writable property below: the suppress flag is
            // checked, the SetXxx helper writes to all data objects and raises PropertyChanged,
            // and a nested write during that call is dropped.
            set
            {
                if (supressX == false)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        // Cleared in finally so that an exception from SetX does not leave X
                        // permanently ignoring writes.
                        supressX = false;
                    }
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
            set
            {
                if (supressY == false)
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

        /// <summary>
        /// Unlike the coordinate and size properties around it, Rotation has no ConverterType or
        /// HiddenWhenPlacing attribute.
        /// </summary>
        public Rt_Schematic.TRotationBy90 Rotation
        {
            get => GetRotation();
            set
            {
                if (supressRotation == false)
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

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> XSize
        {
            get => GetXSize();
            set
            {
                if (supressXSize == false)
                {
                    try
                    {
                        supressXSize = true;
                        SetXSize(value);
                    }
                    finally
                    {
                        supressXSize = false;
                    }
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> YSize
        {
            get => GetYSize();
            set
            {
                if (supressYSize == false)
                {
                    try
                    {
                        supressYSize = true;
                        SetYSize(value);
                    }
                    finally
                    {
                        supressYSize = false;
                    }
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> PrimaryConnectionPosition
        {
            get => GetPrimaryConnectionPosition();
            set
            {
                if (supressPrimaryConnectionPosition == false)
                {
                    try
                    {
                        supressPrimaryConnectionPosition = true;
                        SetPrimaryConnectionPosition(value);
                    }
                    finally
                    {
                        supressPrimaryConnectionPosition = false;
                    }
                }
            }
        }

        /// <summary>
        /// Shown as Border Width, but read and written under the data object key "LineWidth".
        /// </summary>
        [DisplayName("Border Width")]
        public Rt_Schematic.TSize LineWidth
        {
            get => GetLineWidth();
            set
            {
                if (supressLineWidth == false)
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

        /// <summary>
        /// Shown as Border Color, while the data object key stays "Color".
        /// </summary>
        [DisplayName("Border Color")]
        public uint Color
        {
            get => GetColor();
            set
            {
                if (supressColor == false)
                {
                    try
                    {
                        supressColor = true;
                        SetColor(value);
                    }
                    finally
                    {
                        supressColor = false;
                    }
                }
            }
        }

        [DisplayName("Fill Color")]
        public uint AreaColor
        {
            get => GetAreaColor();
            set
            {
                if (supressAreaColor == false)
                {
                    try
                    {
                        supressAreaColor = true;
                        SetAreaColor(value);
                    }
                    finally
                    {
                        supressAreaColor = false;
                    }
                }
            }
        }

        /// <summary>
        /// Values shown for this property also pass through the converter returned by
        /// GetPostprocessValueConverter.
        /// </summary>
        [DisplayName("Harness Type")]
        public string HarnessType
        {
            get => GetHarnessType();
            set
            {
                if (supressHarnessType == false)
                {
                    try
                    {
                        supressHarnessType = true;
                        SetHarnessType(value);
                    }
                    finally
                    {
                        supressHarnessType = false;
                    }
                }
            }
        }


        public bool ShowName
        {
            get => GetShowName();
            set
            {
                if (supressShowName == false)
                {
                    try
                    {
                        supressShowName = true;
                        SetShowName(value);
                    }
                    finally
                    {
                        supressShowName = false;
                    }
                }
            }
        }

        public bool Locked
        {
            get => GetLocked();
            set
            {
                if (supressLocked == false)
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

        public Rt_Schematic.TBusTextStyle TextStyle
        {
            get => GetTextStyle();
            set
            {
                if (supressTextStyle == false)
                {
                    try
                    {
                        supressTextStyle = true;
                        SetTextStyle(value);
                    }
                    finally
                    {
                        supressTextStyle = false;
                    }
                }
            }
        }

        #region Behavior
        /// <summary>
        /// Read-only: font edits do not arrive through a setter but through
        /// ProcessWrapperPropertyChange.
        /// </summary>
        public SchFontWrapper ConnectorTypeFont => GetConnectorTypeFont();
        
        /// <summary>
        /// ConnectorTypeX and ConnectorTypeY use the same length converter as X but have no
        /// HiddenWhenPlacing attribute.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> ConnectorTypeX
        {
            get => GetConnectorTypeX();
            set
            {
                if (supressConnectorTypeX == false)
                {
                    try
                    {
                        supressConnectorTypeX = true;
                        SetConnectorTypeX(value);
                    }
                    finally
                    {
                        supressConnectorTypeX = false;
                    }
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<int> ConnectorTypeY
        {
            get => GetConnectorTypeY();
            set
            {
                if (supressConnectorTypeY == false)
                {
                    try
                    {
                        supressConnectorTypeY = true;
                        SetConnectorTypeY(value);
                    }
                    finally
                    {
                        supressConnectorTypeY = false;
                    }
                }
            }
        }

        public bool ConnectorTypeAutoposition
        {
            get => GetConnectorTypeAutoposition();
            set
            {
                if (supressConnectorTypeAutoposition == false)
                {
                    try
                    {
                        supressConnectorTypeAutoposition = true;
                        SetConnectorTypeAutoposition(value);
                    }
                    finally
                    {
                        supressConnectorTypeAutoposition = false;
                    }
                }
            }
        }

        public Rt_Schematic.TRotationBy90 ConnectorTypeRotation
        {
            get => GetConnectorTypeRotation();
            set
            {
                if (supressConnectorTypeRotation == false)
                {
                    try
                    {
                        supressConnectorTypeRotation = true;
                        SetConnectorTypeRotation(value);
                    }
                    finally
                    {
                        supressConnectorTypeRotation = false;
                    }
                }
            }
        }
        #endregion // Behavior

        #endregion //public properties

        /// <summary>
        /// With no data objects this returns null. Otherwise the boxed value stored under "X" is
        /// unboxed to int and implicitly converted to SmartNumericValue&lt;int&gt;, so the stored
        /// value has to be a boxed int for the unboxing to succeed.
        /// </summary>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("X"); //original type int
        }

        /// <summary>
        /// Writes the SmartNumericValue to the data objects under "X", then notifies the X binding;
        /// every other SetXxx helper follows the same two steps with its own key and property name.
        /// </summary>
        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("Y"); //original type int
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged(nameof(Y));
        }

        /// <summary>
        /// With no data objects this returns default(TRotationBy90), which cannot be told apart
        /// from an actual stored default rotation.
        /// </summary>
        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                return default(Rt_Schematic.TRotationBy90);
            }

            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Rotation"); //original type TRotationBy90
        }

        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private SmartNumericValue<int> GetXSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("XSize"); //original type int
        }

        private void SetXSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("XSize", newValue);
            OnPropertyChanged(nameof(XSize));
        }

        private SmartNumericValue<int> GetYSize()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("YSize"); //original type int
        }

        private void SetYSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("YSize", newValue);
            OnPropertyChanged(nameof(YSize));
        }

        private SmartNumericValue<int> GetPrimaryConnectionPosition()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("PrimaryConnectionPosition"); //original type int
        }

        private void SetPrimaryConnectionPosition(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("PrimaryConnectionPosition", newValue);
            OnPropertyChanged(nameof(PrimaryConnectionPosition));
        }

        /// <summary>
        /// Same empty-set rule as GetRotation: with no data objects the default TSize is returned
        /// rather than null.
        /// </summary>
        private Rt_Schematic.TSize GetLineWidth()
        {
            if (DataObjectsInternal == null)
            {
                return default(Rt_Schematic.TSize);
            }

            return (Rt_Schematic.TSize)GetDataObjectPropertyValue("LineWidth"); //original type TSize
        }

        private void SetLineWidth(Rt_Schematic.TSize newValue)
        {
            SetDataObjectPropertyValue("LineWidth", newValue);
            OnPropertyChanged(nameof(LineWidth));
        }

        /// <summary>
        /// With no data objects Color reads as 0, the same value as a stored color of 0.
        /// </summary>
        private uint GetColor()
        {
            if (DataObjectsInternal == null)
            {
                return default(uint);
            }

            return (uint)GetDataObjectPropertyValue("Color"); //original type uint
        }

        private void SetColor(uint newValue)
        {
            SetDataObjectPropertyValue("Color", newValue);
            OnPropertyChanged(nameof(Color));
        }

        private uint GetAreaColor()
        {
            if (DataObjectsInternal == null)
            {
                return default(uint);
            }

            return (uint)GetDataObjectPropertyValue("AreaColor"); //original type uint
        }

        private void SetAreaColor(uint newValue)
        {
            SetDataObjectPropertyValue("AreaColor", newValue);
            OnPropertyChanged(nameof(AreaColor));
        }

        /// <summary>
        /// Reads as null when there are no data objects; a stored null string also comes back as
        /// null through the reference cast.
        /// </summary>
        private string GetHarnessType()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("HarnessType"); //original type string
        }

        private void SetHarnessType(string newValue)
        {
            SetDataObjectPropertyValue("HarnessType", newValue);
            OnPropertyChanged(nameof(HarnessType));
        }

        /// <summary>
        /// ShowName and Locked both read as false when there are no data objects.
        /// </summary>
        private bool GetShowName()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("ShowName"); //original type bool
        }

        private void SetShowName(bool newValue)
        {
            SetDataObjectPropertyValue("ShowName", newValue);
            OnPropertyChanged(nameof(ShowName));
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("Locked"); //original type bool
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged(nameof(Locked));
        }

        private Rt_Schematic.TBusTextStyle GetTextStyle()
        {
            if (DataObjectsInternal == null)
            {
                return default(Rt_Schematic.TBusTextStyle);
            }

            return (Rt_Schematic.TBusTextStyle)GetDataObjectPropertyValue("TextStyle"); //original type TBusTextStyle
        }

        private void SetTextStyle(Rt_Schematic.TBusTextStyle newValue)
        {
            SetDataObjectPropertyValue("TextStyle", newValue);
            OnPropertyChanged(nameof(TextStyle));
        }

        #region Behavior

        /// <summary>
        /// Only a getter exists for the font wrapper; it returns the stored wrapper object cast to
        /// SchFontWrapper, or null with no data objects.
        /// </summary>
        private SchFontWrapper GetConnectorTypeFont()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (SchFontWrapper)GetDataObjectPropertyValue("ConnectorTypeFont"); //original type SchFontWrapper
        }

        /// <summary>
        /// Same rule as GetX, for the "ConnectorTypeX" key; this value also feeds
        /// ConnectorTypePositionDisplayText through an int cast.
        /// </summary>
        private SmartNumericValue<int> GetConnectorTypeX()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("ConnectorTypeX"); //original type int
        }

        private void SetConnectorTypeX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("ConnectorTypeX", newValue);
            OnPropertyChanged(nameof(ConnectorTypeX));
        }

        private SmartNumericValue<int> GetConnectorTypeY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (int)GetDataObjectPropertyValue("ConnectorTypeY"); //original type int
        }

        private void SetConnectorTypeY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("ConnectorTypeY", newValue);
            OnPropertyChanged(nameof(ConnectorTypeY));
        }

        /// <summary>
        /// Reads false with no data objects; this value is also passed to the connector type
        /// position display text.
        /// </summary>
        private bool GetConnectorTypeAutoposition()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("ConnectorTypeAutoposition"); //original type bool
        }

        private void SetConnectorTypeAutoposition(bool newValue)
        {
            SetDataObjectPropertyValue("ConnectorTypeAutoposition", newValue);
            OnPropertyChanged(nameof(ConnectorTypeAutoposition));
        }

        /// <summary>
        /// Returns default(TRotationBy90) with no data objects, otherwise the value stored under
        /// "ConnectorTypeRotation".
        /// </summary>
        private Rt_Schematic.TRotationBy90 GetConnectorTypeRotation()
        {
            if (DataObjectsInternal == null)
            {
                return default(Rt_Schematic.TRotationBy90);
            }

            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("ConnectorTypeRotation"); //original type TRotationBy90
        }

        /// <summary>
        /// Writes under the "ConnectorTypeRotation" key and raises change notification only for
        /// ConnectorTypeRotation itself.
        /// </summary>
        private void SetConnectorTypeRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("ConnectorTypeRotation", newValue);
            OnPropertyChanged(nameof(ConnectorTypeRotation));
        }

        #endregion // Behavior
    }
}
