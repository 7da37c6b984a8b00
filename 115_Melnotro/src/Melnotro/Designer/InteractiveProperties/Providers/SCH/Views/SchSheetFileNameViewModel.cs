using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Views;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// View model for single and multiple sheet file names
    /// </summary>
    [WarmUp]
    public class SchSheetFileNameViewModel : SchComplexTextViewModel, INavigableViewModel
    {
        /// <summary>
        /// Navigation goes through this injected service; the view model only hands it the current
        /// data objects.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        private ICommand navigateToObjectCommand;

        /// <summary>
        /// <see langword="true"/> to suppres notification when updating the model via the <see cref="X"/> property. <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>This variable is needed to update model number properties with a proper unit. Otherwise, the unit would be lost after the back-forth conversions.</remarks>
        private bool supressX;
        /// <summary>
        /// <see langword="true"/> to suppres notification when updating the model via the <see cref="Y"/> property. <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>This variable is needed to update model number properties with a proper unit. Otherwise, the unit would be lost after the back-forth conversions.</remarks>
        private bool supressY;
        /// <summary>
        /// <see langword="true"/> to suppres notification when updating the model via the <see cref="Rotation"/> property. <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>This variable is needed to update model number properties with a proper unit. Otherwise, the unit would be lost after the back-forth conversions.</remarks>
        private bool supressRotation;
        /// <summary>
        /// <see langword="true"/> to suppres notification when updating the model via the <see cref="Justification"/> property. <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>This variable is needed to update model number properties with a proper unit. Otherwise, the unit would be lost after the back-forth conversions.</remarks>
        private bool supressJustification;
        /// <summary>
        /// <see langword="true"/> to suppres notification when updating the model via the <see cref="Text"/> property. <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>This variable is needed to update model number properties with a proper unit. Otherwise, the unit would be lost after the back-forth conversions.</remarks>
        private bool supressText;
        /// <summary>
        /// <see langword="true"/> to suppres notification when updating the model via the <see cref="ShowText"/> property. <see langword="false"/> otherwise.
        /// </summary>
        /// <remarks>This variable is needed to update model number properties with a proper unit. Otherwise, the unit would be lost after the back-forth conversions.</remarks>
        private bool supressShowText;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationSchService"></param>
        public SchSheetFileNameViewModel(INavigationSchService navigationSchService)
        {
            this.navigationSchService = navigationSchService;
        }

        /// <summary>
        /// Name visible in title and search box
        /// </summary>
        public virtual string Name { get { return global::InteractiveProperties.Providers.SCH.Views.Properties.Resources.SheetFileNameText; } }

        /// <summary>
        /// Reflects the name part of the ViewAttribute
        /// </summary>
        /// <remarks>Defaults to false for SCH</remarks>
        public virtual bool ShowName { get { return false; } }

        /// <summary>
        /// Reflects the name part of the ViewAttribute
        /// </summary>
        /// <remarks>Defaults to true for SCH</remarks>
        public virtual bool NameIsReadOnly { get { return true; } }

        /// <summary>
        /// Should this property description be shown in Text context box?
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected override bool CanShowSpecialStringFormForProperty(string propertyName)
        {
            // Text is excluded so it is never offered in the special string form; every other
            // property name still is.
            return (propertyName != "Text");
        }

        public ICommand NavigateToObjectCommand
        {
            get
            {
                // The command is created on first use and cached, so bindings always see the same
                // instance. Its can-execute is always true; gating belongs to CanNavigateToObject.
                return navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand(param => NavigateToParent(), p => true, "NavigateToObjectCommand", this));
            }
        }

        /// <summary>
        /// Navigates to this object.
        /// </summary>
        private void NavigateToParent()
        {
            // Passes the whole selection, so navigating from a multi-selection targets every
            // selected file name at once. The two false flags are forwarded unchanged.
            navigationSchService.NavigateToObjects(DataObjects, false, false);
        }

        /// <summary>
        /// Gets a value indicating whether the element is enabled for text editing.
        /// </summary>
        public virtual bool TextIsEnabled
        {
            get
            {
                var dataObjects = DataObjects;
                // An empty selection gives true, since Any finds nothing; a null selection gives
                // false. One read-only file name among many disables text editing for all of them.
                return dataObjects != null && !dataObjects.Any(dataObject => dataObject.IsFileNameReadOnly);
            }
        }

        public virtual string ParentName
        {
            get
            {
                // Returns null when no objects are bound, so the binding shows blank instead of
                // failing.
                if (DataObjectsInternal == null)
                    return null;
                return (string)GetDataObjectPropertyValue(nameof(ParentName));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the navigation command is enabled.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the navigation command is enabled; otherwise, <c>false</c>.
        /// </returns>
        public bool CanNavigateToObject
        {
            get
            {
                // Navigation is blocked while placing, dragging, editing primitive defaults or in
                // a dialog; all four must be off.
                return !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;
            }
        }

        /// <summary>
        /// Gets a post-processing value converter for the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns></returns>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == "Text")
            {
                // Only Text passes through the special symbol converter; other properties get null
                // and so no post-processing.
                return SpecialSymbolConverter.Default;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the type of the data object which is managed by the view model.
        /// </summary>
        [ViewGeneratorIgnore]
        public override System.Type DataObjectType
        {
            get { return typeof(SchSheetFileNameDataObject); }
        }

        /// <summary>
        /// Gets or sets the sheet file name data objects.
        /// </summary>
        [ViewGeneratorIgnore]
        public IEnumerable<SchSheetFileNameDataObject> DataObjects
        {
            get { return DataObjectsInternal?.Cast<SchSheetFileNameDataObject>(); }
            set
            {
                // This is a reference comparison, so reassigning the same sequence raises no
                // change notification.
                if (DataObjectsInternal == value)
                    return;
                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName
        {
            // The display name is "Parameter" rather than a sheet-specific label, and
            // DefaultFocusedPropertyName below puts focus on Text.
            get { return "Parameter"; }
        }

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName
        {
            get { return "Text"; }
        }

        /// <summary>
        /// The X coordinate which specifies position of the siheet filename in the Schematic DOM.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get { return GetX(); }
            set
            {
                // A re-entrant set, for example from the change notification raised inside SetX,
                // is ignored so the value just written is not converted back and overwritten. The
                // finally block clears the flag even if the write throws, so later edits are not
                // silently dropped.
                if (supressX)
                    return;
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

        /// <summary>
        /// The Y coordinate which specifies position of the desigator in the Schematic DOM.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get { return GetY(); }
            set
            {
                // The same re-entry guard as X; every settable property below follows this pattern
                // with its own flag.
                if (supressY)
                    return;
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

        /// <summary>
        /// Gets or sets the rotation of the designator.
        /// </summary>
        public Rt_Schematic.TRotationBy90 Rotation
        {
            get { return GetRotation(); }
            set
            {
                if (supressRotation)
                    return;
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

        /// <summary>
        /// Gets or sets a value indicating type of justification of the designator.
        /// </summary>
        public TextJustification Justification
        {
            get { return GetJustification(); }
            set
            {
                if (supressJustification)
                    return;
                try
                {
                    supressJustification = true;
                    SetJustification(value);
                }
                finally
                {
                    supressJustification = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of the designator.
        /// </summary>
        [EditorAvailable(Rt_Schematic.TObjectAttribute.eSchSheetFileName)]
        public string Text
        {
            get { return GetText(); }
            set
            {
                if (supressText)
                    return;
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

        /// <summary>
        /// Gets or sets a value indicating if the text is visible or not.
        /// </summary>
        public bool ShowText
        {
            get { return GetShowText(); }
            set
            {
                if (supressShowText)
                    return;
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

        /// <summary>
        /// Gets the complex font information.
        /// </summary>
        public SchFontWrapper Font
        {
            get { return GetFont(); }
        }

        public string ParentDesignator
        {
            get { return GetParentDesignator(); }
        }

        #region Data object properties

        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null)
                return null;
            // The model value is unboxed as int before wrapping, so the stored value must be a
            // boxed int. Any other type throws here.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            // The notification is raised inside the guarded setter, so bindings refresh from the
            // model without looping back into SetX.
            OnPropertyChanged(nameof(X));
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged(nameof(Y));
        }

        private Rt_Schematic.TRotationBy90 GetRotation()
        {
            // With no objects bound this returns enum value 0 rather than null, because the enum
            // type cannot be null.
            if (DataObjectsInternal == null)
                return 0;
            return (Rt_Schematic.TRotationBy90)GetDataObjectPropertyValue("Rotation");
        }

        private void SetRotation(Rt_Schematic.TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged(nameof(Rotation));
        }

        private TextJustification GetJustification()
        {
            if (DataObjectsInternal == null)
                return 0;
            return (TextJustification)GetDataObjectPropertyValue("Justification");
        }

        private void SetJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue("Justification", newValue);
            OnPropertyChanged(nameof(Justification));
        }

        private string GetText()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue("Text");
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue("Text", newValue);
            OnPropertyChanged(nameof(Text));
        }

        private bool GetShowText()
        {
            // With no objects bound, visibility reads as false.
            if (DataObjectsInternal == null)
                return false;
            return (bool)GetDataObjectPropertyValue("ShowText");
        }

        private void SetShowText(bool newValue)
        {
            SetDataObjectPropertyValue("ShowText", newValue);
            OnPropertyChanged(nameof(ShowText));
        }

        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
                return null;
            return (SchFontWrapper)GetDataObjectPropertyValue("Font");
        }

        private string GetParentDesignator()
        {
            if (DataObjectsInternal == null)
                return null;
            return (string)GetDataObjectPropertyValue("ParentDesignator");
        }

        #endregion
    }
}
