/*
 * Exposes the sheet-wide options of schematic documents (units, grids, border, colours, reference
 * zones, title block, orientation, font and selection filter) as bindable properties over the data
 * objects held by the base class. Every editable property follows one pattern. Its getter returns
 * the type's default, or null for wrapper and SmartNumericValue types, when DataObjectsInternal is
 * null; otherwise it reads the value by name through GetDataObjectPropertyValue and casts it. Its
 * setter writes through SetDataObjectPropertyValue under the property's own supress flag, then
 * calls OnPropertyChanged. Names are passed with nameof, so renaming a property changes the name
 * sent to the data-object layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.ViewModels;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// Abstract: derived view models supply the concrete data objects, while this class always
    /// reports an ObjectCount of 0 and no associated behavior types.
    /// </summary>
    public abstract class SchBaseDocumentViewModel : SchParametrizedGroupViewModel
    {
        /// <summary>
        /// The base constructor runs before this body, so ParametersViewModel is read from base
        /// state when ShowPanelDetails is switched off.
        /// </summary>
        protected SchBaseDocumentViewModel(INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(navigationSchService, settingsService, analyticsService)
        {
            ParametersViewModel.ShowPanelDetails = false;
        }

        /// <summary>
        /// Forwards the parameters and rules flags to the base; the remaining setup is the same as
        /// in the other constructor.
        /// </summary>
        protected SchBaseDocumentViewModel(bool parameters, bool rules, INavigationSchService navigationSchService, ISettingsService settingsService, IAnalyticsService analyticsService)
            : base(parameters, rules, navigationSchService, settingsService, analyticsService)
        {
            ParametersViewModel.ShowPanelDetails = false;
        }

        /// <summary>
        /// Each of these six properties returns the shared EnumsDescriptionUtils dictionary on
        /// every read, pairing enum values with display text. Four of them match enum properties
        /// below: Units, WorkspaceOrientation, DocumentBorderStyle and ReferenceZoneStyle.
        /// </summary>
        public Dictionary<SchDocumentPageOptionsType, string> DocumentPageOptionsTypeDescription => EnumsDescriptionUtils.DocumentPageOptionsTypeDescription;

        public Dictionary<Rt_Schematic.TSheetOrientation, string> SheetOrientationDescription => EnumsDescriptionUtils.SheetOrientationDescription;

        public Dictionary<Rt_Schematic.TUnitSystem, string> UnitSystemDescription => EnumsDescriptionUtils.UnitSystemDescription;

        public Dictionary<Rt_Schematic.TSheetDocumentBorderStyle, string> DocumentBorderStyleDescription => EnumsDescriptionUtils.DocumentBorderStyleDescription;

        public Dictionary<Rt_Schematic.TSheetReferenceZoneStyle, string> ReferenceZoneStyleDescription => EnumsDescriptionUtils.ReferenceZoneStyleDescription;

        public Dictionary<Rt_Schematic.TSheetStyle, string> SheetStyleDescription => EnumsDescriptionUtils.SheetStyleDescription;

        /// <summary>
        /// Returns a new empty list on each call, so document options contribute no behavior types.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes() => new List<Type>();

        protected override void OnReload()
        {
            // The base reload runs first; only then does the loop ask each data object's
            // SelectionFilter to re-raise its property notifications.
            base.OnReload();

            // DataObjects is null whenever DataObjectsInternal is null, and the loop is skipped in
            // that case.
            if (DataObjects != null)
                foreach (var dataObject in DataObjects)
                {
                    dataObject.SelectionFilter.NotifyPropertiesChanged();
                }
        }

        /// <summary>
        /// Always 0, however many data objects are held.
        /// </summary>
        [ViewGeneratorIgnore]
        public override int ObjectCount => 0;

        [ViewGeneratorIgnore]
        public IEnumerable<SchBaseDocumentDataObject> DataObjects
        {
            // Cast is lazy, so each element is converted only when enumerated. An element that is
            // not a SchBaseDocumentDataObject throws InvalidCastException at that point, not here.
            // A null DataObjectsInternal yields null.
            get { return DataObjectsInternal?.Cast<SchBaseDocumentDataObject>(); }
            set
            {
                // This is a reference comparison. Assigning the same collection instance does
                // nothing and raises no notification, while a different collection with equal
                // contents still replaces the old one.
                if (DataObjectsInternal == value) return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));

            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Document Options";

        /// <summary>
        /// The setter shows the pattern every editable property here repeats. supressUnits is
        /// raised before SetUnits and cleared in finally, so a re-entrant assignment made while
        /// SetUnits runs (for instance from a PropertyChanged handler) returns at once. If SetUnits
        /// throws, the flag is still cleared.
        /// </summary>
        public Rt_Schematic.TUnitSystem Units
        {
            get => GetUnits();
            set
            {
                if (supressUnits) return;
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

        /// <summary>
        /// Each property has its own guard flag, so writing one property during another property's
        /// set is not blocked.
        /// </summary>
        private bool supressUnits;

        private Rt_Schematic.TUnitSystem GetUnits()
        {
            // With no data objects, this returns default(TUnitSystem), the zero-valued member,
            // without calling into the data-object layer.
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(Units));
            return (Rt_Schematic.TUnitSystem)value;
        }

        private void SetUnits(Rt_Schematic.TUnitSystem newValue)
        {
            SetDataObjectPropertyValue(nameof(Units), newValue);
            // The write happens before the notification, so a handler that reads Units back goes
            // to the data objects after the new value was passed down.
            OnPropertyChanged(nameof(Units));
        }

        /// <summary>
        /// Same guarded pattern as Units; it returns false when no data objects are held.
        /// </summary>
        public bool HotSpotGridOn
        {
            get => GetHotSpotGridOn();
            set
            {
                if (supressHotSpotGridOn) return;
                try
                {
                    supressHotSpotGridOn = true;
                    SetHotSpotGridOn(value);
                }
                finally
                {
                    supressHotSpotGridOn = false;
                }
            }
        }

        private bool supressHotSpotGridOn;

        private bool GetHotSpotGridOn()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(HotSpotGridOn));
            return (bool)value;
        }

        private void SetHotSpotGridOn(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(HotSpotGridOn), newValue);
            OnPropertyChanged(nameof(HotSpotGridOn));
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> HotSpotGridSize
        {
            get => GetHotSpotGridSize();
            set
            {
                if (supressHotSpotGridSize) return;
                try
                {
                    supressHotSpotGridSize = true;
                    SetHotSpotGridSize(value);
                }
                finally
                {
                    supressHotSpotGridSize = false;
                }
            }
        }

        private bool supressHotSpotGridSize;

        private SmartNumericValue<int> GetHotSpotGridSize()
        {
            // Returns null, not a zero size, when no data objects are held.
            if (DataObjectsInternal == null) return null;
            // The stored value is unboxed as int and converted to SmartNumericValue<int> through
            // that type's implicit conversion from int. A boxed value of another numeric type,
            // such as long, fails the unbox with InvalidCastException.
            return (int)GetDataObjectPropertyValue(nameof(HotSpotGridSize));
        }

        private void SetHotSpotGridSize(SmartNumericValue<int> newValue)
        {
            // The SmartNumericValue<int> object itself is passed down, not its int, so the write
            // side receives a different type from the one the getter unboxes.
            SetDataObjectPropertyValue(nameof(HotSpotGridSize), newValue);
            OnPropertyChanged(nameof(HotSpotGridSize));
        }

        public bool BorderOn
        {
            get => GetBorderOn();
            set
            {
                if (supressBorderOn) return;
                try
                {
                    supressBorderOn = true;
                    SetBorderOn(value);
                }
                finally
                {
                    supressBorderOn = false;
                }
            }
        }

        private bool supressBorderOn;

        private bool GetBorderOn()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(BorderOn));
            return (bool)value;
        }

        private void SetBorderOn(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(BorderOn), newValue);
            OnPropertyChanged(nameof(BorderOn));
        }

        /// <summary>
        /// The colour is a raw uint passed through unchanged in both directions; no channel layout
        /// is imposed here.
        /// </summary>
        public uint BorderColor
        {
            get => GetBorderColor();
            set
            {
                if (supressBorderColor) return;
                try
                {
                    supressBorderColor = true;
                    SetBorderColor(value);
                }
                finally
                {
                    supressBorderColor = false;
                }
            }
        }

        private bool supressBorderColor;

        private uint GetBorderColor()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(BorderColor));
            return (uint)value;
        }

        private void SetBorderColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(BorderColor), newValue);
            OnPropertyChanged(nameof(BorderColor));
        }

        /// <summary>
        /// Same raw uint handling as BorderColor.
        /// </summary>
        public uint SheetColor
        {
            get => GetSheetColor();
            set
            {
                if (supressSheetColor) return;
                try
                {
                    supressSheetColor = true;
                    SetSheetColor(value);
                }
                finally
                {
                    supressSheetColor = false;
                }
            }
        }

        private bool supressSheetColor;

        private uint GetSheetColor()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(SheetColor));
            return (uint)value;
        }

        private void SetSheetColor(uint newValue)
        {
            SetDataObjectPropertyValue(nameof(SheetColor), newValue);
            OnPropertyChanged(nameof(SheetColor));
        }

        /// <summary>
        /// Same guarded bool pattern; false when no data objects are held.
        /// </summary>
        public bool SnapGridOn
        {
            get => GetSnapGridOn();
            set
            {
                if (supressSnapGridOn) return;
                try
                {
                    supressSnapGridOn = true;
                    SetSnapGridOn(value);
                }
                finally
                {
                    supressSnapGridOn = false;
                }
            }
        }

        private bool supressSnapGridOn;

        private bool GetSnapGridOn()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(SnapGridOn));
            return (bool)value;
        }

        private void SetSnapGridOn(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(SnapGridOn), newValue);
            OnPropertyChanged(nameof(SnapGridOn));
        }

        /// <summary>
        /// Same length converter and HiddenWhenPlacing attributes as HotSpotGridSize, so all three
        /// grid sizes share that treatment.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> SnapGridSize
        {
            get => GetSnapGridSize();
            set
            {
                if (supressSnapGridSize) return;
                try
                {
                    supressSnapGridSize = true;
                    SetSnapGridSize(value);
                }
                finally
                {
                    supressSnapGridSize = false;
                }
            }
        }

        private bool supressSnapGridSize;

        private SmartNumericValue<int> GetSnapGridSize()
        {
            if (DataObjectsInternal == null) return null;
            // Same int unbox and implicit conversion as HotSpotGridSize.
            return (int)GetDataObjectPropertyValue(nameof(SnapGridSize));
        }

        private void SetSnapGridSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(SnapGridSize), newValue);
            OnPropertyChanged(nameof(SnapGridSize));
        }

        /// <summary>
        /// Same guarded bool pattern as SnapGridOn.
        /// </summary>
        public bool VisibleGrid
        {
            get => GetVisibleGrid();
            set
            {
                if (supressVisibleGrid) return;
                try
                {
                    supressVisibleGrid = true;
                    SetVisibleGrid(value);
                }
                finally
                {
                    supressVisibleGrid = false;
                }
            }
        }

        private bool supressVisibleGrid;

        private bool GetVisibleGrid()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(VisibleGrid));
            return (bool)value;
        }

        private void SetVisibleGrid(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(VisibleGrid), newValue);
            OnPropertyChanged(nameof(VisibleGrid));
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> VisibleGridSize
        {
            get => GetVisibleGridSize();
            set
            {
                if (supressVisibleGridSize) return;
                try
                {
                    supressVisibleGridSize = true;
                    SetVisibleGridSize(value);
                }
                finally
                {
                    supressVisibleGridSize = false;
                }
            }
        }

        private bool supressVisibleGridSize;

        private SmartNumericValue<int> GetVisibleGridSize()
        {
            if (DataObjectsInternal == null) return null;
            // Same int unbox and implicit conversion as the other two grid sizes; null with no
            // data objects.
            return (int)GetDataObjectPropertyValue(nameof(VisibleGridSize));
        }

        private void SetVisibleGridSize(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue(nameof(VisibleGridSize), newValue);
            OnPropertyChanged(nameof(VisibleGridSize));
        }

        /// <summary>
        /// Same guarded bool pattern as the other switches here.
        /// </summary>
        public bool ReferenceZonesOn
        {
            get => GetReferenceZonesOn();
            set
            {
                if (supressReferenceZonesOn) return;
                try
                {
                    supressReferenceZonesOn = true;
                    SetReferenceZonesOn(value);
                }
                finally
                {
                    supressReferenceZonesOn = false;
                }
            }
        }

        private bool supressReferenceZonesOn;

        private bool GetReferenceZonesOn()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(ReferenceZonesOn));
            return (bool)value;
        }

        private void SetReferenceZonesOn(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(ReferenceZonesOn), newValue);
            OnPropertyChanged(nameof(ReferenceZonesOn));
        }

        /// <summary>
        /// Labels for its values come from ReferenceZoneStyleDescription.
        /// </summary>
        public Rt_Schematic.TSheetReferenceZoneStyle ReferenceZoneStyle
        {
            get => GetReferenceZoneStyle();
            set
            {
                if (supressReferenceZoneStyle) return;
                try
                {
                    supressReferenceZoneStyle = true;
                    SetReferenceZoneStyle(value);
                }
                finally
                {
                    supressReferenceZoneStyle = false;
                }
            }
        }

        private bool supressReferenceZoneStyle;

        private Rt_Schematic.TSheetReferenceZoneStyle GetReferenceZoneStyle()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(ReferenceZoneStyle));
            return (Rt_Schematic.TSheetReferenceZoneStyle)value;
        }

        private void SetReferenceZoneStyle(Rt_Schematic.TSheetReferenceZoneStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(ReferenceZoneStyle), newValue);
            OnPropertyChanged(nameof(ReferenceZoneStyle));
        }

        /// <summary>
        /// A plain int read and written as is; no range check is made in this class.
        /// </summary>
        public int SystemFont
        {
            get => GetSystemFont();
            set
            {
                if (supressSystemFont) return;
                try
                {
                    supressSystemFont = true;
                    SetSystemFont(value);
                }
                finally
                {
                    supressSystemFont = false;
                }
            }
        }

        private bool supressSystemFont;

        private int GetSystemFont()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(SystemFont));
            return (int)value;
        }

        private void SetSystemFont(int newValue)
        {
            SetDataObjectPropertyValue(nameof(SystemFont), newValue);
            OnPropertyChanged(nameof(SystemFont));
        }

        /// <summary>
        /// Assigning replaces the wrapper object as a whole on the data objects. OnReload, by
        /// contrast, only asks the existing wrappers to re-raise their property notifications.
        /// </summary>
        public SchSelectionFilterWrapper SelectionFilter
        {
            get => GetSelectionFilter();
            set
            {
                if (supressSelectionFilter) return;
                try
                {
                    supressSelectionFilter = true;
                    SetSelectionFilter(value);
                }
                finally
                {
                    supressSelectionFilter = false;
                }
            }
        }

        private bool supressSelectionFilter;

        private SchSelectionFilterWrapper GetSelectionFilter()
        {
            // Returns null rather than an empty wrapper when no data objects are held.
            if (DataObjectsInternal == null) return null;
            return (SchSelectionFilterWrapper)GetDataObjectPropertyValue(nameof(SelectionFilter));
        }

        private void SetSelectionFilter(SchSelectionFilterWrapper newValue)
        {
            SetDataObjectPropertyValue(nameof(SelectionFilter), newValue);
            OnPropertyChanged(nameof(SelectionFilter));
        }

        /// <summary>
        /// Read-only: there is no setter or guard flag, and this class never raises a notification
        /// for Font.
        /// </summary>
        public SchFontWrapper Font => GetFont();

        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null) return null;
            return (SchFontWrapper)GetDataObjectPropertyValue(nameof(Font));
        }

        /// <summary>
        /// Same guarded bool pattern; false when no data objects are held.
        /// </summary>
        public bool TitleBlockOn
        {
            get => GetTitleBlockOn();
            set
            {
                if (supressTitleBlockOn) return;
                try
                {
                    supressTitleBlockOn = true;
                    SetTitleBlockOn(value);
                }
                finally
                {
                    supressTitleBlockOn = false;
                }
            }
        }

        private bool supressTitleBlockOn;

        private bool GetTitleBlockOn()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(TitleBlockOn));
            return (bool)value;
        }

        private void SetTitleBlockOn(bool newValue)
        {
            SetDataObjectPropertyValue(nameof(TitleBlockOn), newValue);
            OnPropertyChanged(nameof(TitleBlockOn));
        }

        /// <summary>
        /// Labels for its values come from DocumentBorderStyleDescription.
        /// </summary>
        public Rt_Schematic.TSheetDocumentBorderStyle DocumentBorderStyle
        {
            get => GetDocumentBorderStyle();
            set
            {
                if (supressDocumentBorderStyle) return;
                try
                {
                    supressDocumentBorderStyle = true;
                    SetDocumentBorderStyle(value);
                }
                finally
                {
                    supressDocumentBorderStyle = false;
                }
            }
        }

        private bool supressDocumentBorderStyle;

        private Rt_Schematic.TSheetDocumentBorderStyle GetDocumentBorderStyle()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(DocumentBorderStyle));
            return (Rt_Schematic.TSheetDocumentBorderStyle)value;
        }

        private void SetDocumentBorderStyle(Rt_Schematic.TSheetDocumentBorderStyle newValue)
        {
            SetDataObjectPropertyValue(nameof(DocumentBorderStyle), newValue);
            OnPropertyChanged(nameof(DocumentBorderStyle));
        }

        /// <summary>
        /// Labels for its values come from SheetOrientationDescription. The property name sent to
        /// the data objects is WorkspaceOrientation.
        /// </summary>
        public Rt_Schematic.TSheetOrientation WorkspaceOrientation
        {
            get => GetWorkspaceOrientation();
            set
            {
                if (supressWorkspaceOrientation) return;
                try
                {
                    supressWorkspaceOrientation = true;
                    SetWorkspaceOrientation(value);
                }
                finally
                {
                    supressWorkspaceOrientation = false;
                }
            }
        }

        private bool supressWorkspaceOrientation;

        private Rt_Schematic.TSheetOrientation GetWorkspaceOrientation()
        {
            if (DataObjectsInternal == null) return default;
            var value = GetDataObjectPropertyValue(nameof(WorkspaceOrientation));
            return (Rt_Schematic.TSheetOrientation)value;
        }

        private void SetWorkspaceOrientation(Rt_Schematic.TSheetOrientation newValue)
        {
            SetDataObjectPropertyValue(nameof(WorkspaceOrientation), newValue);
            // The notification follows the write, as in every setter above.
            OnPropertyChanged(nameof(WorkspaceOrientation));
        }
    }
}
