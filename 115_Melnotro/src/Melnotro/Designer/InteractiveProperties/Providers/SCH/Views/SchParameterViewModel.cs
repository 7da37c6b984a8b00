using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.Common.Views;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using InteractiveProperties.Providers.SCH.Views.Properties;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// View model for the property panel of one or more schematic parameters; every property reads
    /// and writes the selected data objects through the base class by property name.
    /// </summary>
    [WarmUp]
    public class SchParameterViewModel : SchComplexTextViewModel, INavigableViewModel
    {
        /// <summary>
        /// The navigation service.
        /// </summary>
        private readonly INavigationSchService navigationSchService;

        /// <summary>
        /// The navigation service is kept only for NavigateToObjectCommand.
        /// </summary>
        public SchParameterViewModel(INavigationSchService navigationSchService)
        {
            this.navigationSchService = navigationSchService;
        }

        public TextJustification Justification
        {
            get => GetJustification();
            set => SetJustification(value);
        }

        /// <summary>
        /// The stored value may be either the panel enum or the schematic enum, so both are
        /// accepted and the schematic one is converted.
        /// </summary>
        private TextJustification GetJustification()
        {
            var justification = GetDataObjectPropertyValue("Justification");
            if (justification is TextJustification textJustification)
            {
                return textJustification;
            }

            if (justification is TTextJustification sourceJustification)
            {
                return sourceJustification.FromSchTextJustification();
            }

            // Any other value, including null from a missing or mixed value, falls back to TopLeft
            // rather than throwing.
            return TextJustification.TopLeft;
        }

        private void SetJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue("Justification", newValue);
            // The property name is passed explicitly because this is raised from a helper, not
            // from the property setter itself.
            OnPropertyChanged("Justification");
        }

        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>
            {
                typeof(UniqueIdBehavior),
                typeof(SchParameterBehavior)
            };
        }

        /// <summary>
        /// The font wrapper is re-inspected only after the base has switched to the new data
        /// objects, so Font reads from the new selection.
        /// </summary>
        protected override void OnDataObjectsChanged()
        {
            base.OnDataObjectsChanged();
            WrapperInspect("Font", Font);
        }

        /// <summary>
        /// The old font wrapper is removed before the base swaps data objects, while Font still
        /// names the old wrapper.
        /// </summary>
        protected override void OnDataObjectsChanging()
        {
            base.OnDataObjectsChanging();
            RemoveWrapperInspect("Font");
        }

        /// <summary>
        /// Each suppress flag guards its own setter against reentry: a change notification raised
        /// during the write that sets the same property again is ignored instead of writing twice
        /// or recursing.
        /// </summary>
        private bool supressName;

        private bool supressShowName;

        private bool supressText;

        private bool supressShowText;

        private bool supressValueIsLocked;

        private bool supressX;

        private bool supressY;

        private bool supressLocked;

        private bool supressRotation;

        private bool supressParamType;

        private bool supressUniqueId;

        private bool supressAllowDatabaseSynchronize;

        private bool supressAllowLibrarySynchronize;

        private bool supressOverrideLibraryPrimitive;

        private ICommand navigateToObjectCommand;

        /// <summary>
        /// Gets the NavigateToObjectCommand.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ??= new RelayCommand(
            p => NavigateToParent(),
            p => true,
            "NavigateToObjectCommand",
            this);

        /// <summary>
        /// Navigates to parent.
        /// </summary>
        private void NavigateToParent()
        {
            // Navigates to every selected parameter, not only the first; both flags are passed as
            // false.
            navigationSchService.NavigateToObjects(DataObjects, false, false);
        }

        /// <summary>
        /// Gets whether NavigateToObject is available
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;

        /// <summary>
        /// When the value is locked the Text editor is not the natural first field, so focus goes
        /// to Autoposition instead.
        /// </summary>
        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => ValueIsLocked ? "Autoposition" : "Text";

        /// <summary>
        /// Gets a value indicating whether this object belongs to a parent component.
        /// </summary>
        public bool IsParentComponent => ParentName == "Component";

        /// <summary>
        /// True only for component parameters shown in the primitive defaults, the same case in
        /// which the type is displayed as a comment.
        /// </summary>
        public bool IsDefaultPrimitivesOptionsVisible => IsParentComponent && IsPrimitiveDefaults;

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => IsParentComponent && IsPrimitiveDefaults ? Resources.CommentText : Resources.ParameterText;

        /// <summary>
        /// Gets a value indicating whether <see cref="Locked"/> property should be available for editing.
        /// For automatic parameters, "Locked" cannot be changed.
        /// </summary>
        public bool EnableLocked => DataObjectsInternal != null && DataObjects.All(p => !p.IsAutomaticParameter);

        /// <inheritdoc />
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            // Only Name and Text go through the backspace and special symbol converter; returning
            // null leaves every other property unconverted.
            switch (propertyName)
            {
                case "Name":
                case "Text":
                    return BackspaceRemovalValueConverter.WithSpecialSymbolConverter;
                default:
                    return null;
            }
        }

        [ViewGeneratorIgnore]
        public override Type DataObjectType => typeof(SchParameterDataObject);

        [ViewGeneratorIgnore]
        public IEnumerable<SchParameterDataObject> DataObjects
        {
            // Returns null, not an empty sequence, when there is no selection; callers must check
            // for null.
            get => DataObjectsInternal?.Cast<SchParameterDataObject>();
            set
            {
                // Assigning the same collection instance is a no-op and raises no notification.
                if (ReferenceEquals(DataObjectsInternal, value)) return;

                DataObjectsInternal = value;
                OnPropertyChanged();
            }
        }

        [EditorAvailable(TObjectAttribute.eAttributeName)]
        public string Name
        {
            get => GetName();
            set
            {
                // Returning here drops the nested write silently; the finally block always clears
                // the flag, even when SetName throws, so later edits still go through.
                if (supressName) return;

                try
                {
                    supressName = true;

                    SetName(value);
                }
                finally
                {
                    supressName = false;
                }
            }
        }

        public bool ShowName
        {
            get => GetShowName();
            set
            {
                if (supressShowName) return;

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

        public bool NameIsReadOnly => GetNameIsReadOnly();

        [EditorAvailable(TObjectAttribute.eAttributeText)]
        public string Text
        {
            get => GetText();
            set
            {
                if (supressText) return;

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

        [DisplayName("ShowValue")]
        public bool ShowText
        {
            get => GetShowText();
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

        public bool ValueIsReadOnly => GetValueIsReadOnly();

        public bool ValueIsLocked
        {
            get => GetValueIsLocked();
            set
            {
                if (supressValueIsLocked) return;

                try
                {
                    supressValueIsLocked = true;

                    SetValueIsLocked(value);
                }
                finally
                {
                    supressValueIsLocked = false;
                }
            }
        }

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get => GetX();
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

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get => GetY();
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

        public bool Locked
        {
            get => GetLocked();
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

        public TRotationBy90 Rotation
        {
            get => GetRotation();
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

        public SchFontWrapper Font => GetFont();

        [DisplayName("Type")]
        public TParameterType ParamType
        {
            get => GetParamType();
            set
            {
                if (supressParamType) return;

                try
                {
                    supressParamType = true;

                    SetParamType(value);
                }
                finally
                {
                    supressParamType = false;
                }
            }
        }

        [DisplayName("Unique ID")]
        public string UniqueId
        {
            get => GetUniqueId();
            set
            {
                if (supressUniqueId) return;

                try
                {
                    supressUniqueId = true;

                    SetUniqueId(value);
                }
                finally
                {
                    supressUniqueId = false;
                }
            }
        }

        [DisplayName("Allow Synchronization with Database")]
        public bool AllowDatabaseSynchronize
        {
            get => GetAllowDatabaseSynchronize();
            set
            {
                if (supressAllowDatabaseSynchronize) return;

                try
                {
                    supressAllowDatabaseSynchronize = true;

                    SetAllowDatabaseSynchronize(value);
                }
                finally
                {
                    supressAllowDatabaseSynchronize = false;
                }
            }
        }

        [DisplayName("Allow Synchronization with Library")]
        public bool AllowLibrarySynchronize
        {
            get => GetAllowLibrarySynchronize();
            set
            {
                if (supressAllowLibrarySynchronize) return;

                try
                {
                    supressAllowLibrarySynchronize = true;

                    SetAllowLibrarySynchronize(value);
                }
                finally
                {
                    supressAllowLibrarySynchronize = false;
                }
            }
        }

        [HiddenWhenPlacing]
        public string ParentName => GetParentName();

        [HiddenWhenPlacing]
        public string ParentDesignator => GetParentDesignator();

        [DisplayName("Override Library Primitive")]
        public bool OverrideLibraryPrimitive
        {
            get => GetOverrideLibraryPrimitive();
            set
            {
                if (supressOverrideLibraryPrimitive) return;

                try
                {
                    supressOverrideLibraryPrimitive = true;

                    SetOverrideLibraryPrimitive(value);
                }
                finally
                {
                    supressOverrideLibraryPrimitive = false;
                }
            }
        }

        /// <summary>
        /// Gets the parameter name.
        /// </summary>
        /// <returns>The name of the parameter.</returns>
        private string GetName()
        {
            // Each getter guards against no selection and returns null, false or default instead
            // of reading; the casts below assume the base returns a value of exactly that type for
            // each name.
            if (DataObjectsInternal == null) return null;

            return (string)GetDataObjectPropertyValue("Name");
        }

        /// <summary>
        /// Sets the parameter name.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetName(string newValue)
        {
            SetDataObjectPropertyValue("Name", newValue);
            OnPropertyChanged("Name");
        }

        /// <summary>
        /// Gets an indication whether the name should be shown.
        /// </summary>
        /// <returns>True if name is shown; false otherwise.</returns>
        private bool GetShowName()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("ShowName");
        }

        /// <summary>
        /// Sets whether the name should be shown.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetShowName(bool newValue)
        {
            SetDataObjectPropertyValue("ShowName", newValue);
            OnPropertyChanged("ShowName");
        }

        /// <summary>
        /// Gets whether the name is read-only.
        /// </summary>
        /// <returns>True if read-only; false otherwise.</returns>
        private bool GetNameIsReadOnly()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("NameIsReadOnly");
        }

        /// <summary>
        /// Gets the text of the parameter.
        /// </summary>
        /// <returns>The text of the parameter.</returns>
        private string GetText()
        {
            if (DataObjectsInternal == null) return null;

            return (string)GetDataObjectPropertyValue("Text");
        }

        /// <summary>
        /// Sets the text of the parameter.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue("Text", newValue);
            OnPropertyChanged("Text");
        }

        /// <summary>
        /// Gets an indication whether the text should be shown.
        /// </summary>
        /// <returns>True if text is shown; false otherwise.</returns>
        private bool GetShowText()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("ShowText");
        }

        /// <summary>
        /// Sets whether the text should be shown.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetShowText(bool newValue)
        {
            SetDataObjectPropertyValue("ShowText", newValue);
            OnPropertyChanged("ShowText");
        }

        /// <summary>
        /// Gets whether the text is read-only.
        /// </summary>
        /// <returns>True if read-only; false otherwise.</returns>
        private bool GetValueIsReadOnly()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("ValueIsReadOnly");
        }

        /// <summary>
        /// Gets whether the text is locked.
        /// </summary>
        /// <returns>True if locked; false otherwise.</returns>
        private bool GetValueIsLocked()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("ValueIsLocked");
        }

        /// <summary>
        /// Sets whether the text should be locked.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetValueIsLocked(bool newValue)
        {
            SetDataObjectPropertyValue("ValueIsLocked", newValue);
            OnPropertyChanged("ValueIsLocked");
        }

        /// <summary>
        /// Gets the x coordinate.
        /// </summary>
        /// <returns>The x coordinate.</returns>
        private SmartNumericValue<int> GetX()
        {
            if (DataObjectsInternal == null) return null;

            // The stored coordinate is unboxed as int and then implicitly converted to
            // SmartNumericValue<int>; any other stored type throws InvalidCastException.
            return (int)GetDataObjectPropertyValue("X");
        }

        /// <summary>
        /// Sets the x coordinate.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetX(SmartNumericValue<int> newValue)
        {
            // The SmartNumericValue itself is handed to the data object, not its int value.
            SetDataObjectPropertyValue("X", newValue);
            OnPropertyChanged("X");
        }

        /// <summary>
        /// Gets the y coordinate.
        /// </summary>
        /// <returns>The y coordinate.</returns>
        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null) return null;

            return (int)GetDataObjectPropertyValue("Y");
        }

        /// <summary>
        /// Sets the y coordinate.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        /// <summary>
        /// Gets an indication whether the parameter is locked.
        /// </summary>
        /// <returns>True if the parameter is locked; false otherwise.</returns>
        private bool GetLocked()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("Locked");
        }

        /// <summary>
        /// Sets whether the parameter should be locked.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        /// <summary>
        /// Gets the rotation.
        /// </summary>
        /// <returns>The rotation.</returns>
        private TRotationBy90 GetRotation()
        {
            // With no selection this returns the enum's zero value.
            if (DataObjectsInternal == null) return default;

            return (TRotationBy90)GetDataObjectPropertyValue("Rotation");
        }

        /// <summary>
        /// Sets the rotation.
        /// </summary>
        /// <param name="newValue">The rotation.</param>
        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged("Rotation");
        }

        /// <summary>
        /// Gets the font.
        /// </summary>
        /// <returns>The font.</returns>
        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null) return null;

            // Font is read-only here; its changes go through the wrapper inspected in
            // OnDataObjectsChanged.
            return (SchFontWrapper)GetDataObjectPropertyValue("Font");
        }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        /// <returns>The type of the parameter.</returns>
        private TParameterType GetParamType()
        {
            if (DataObjectsInternal == null) return default;

            return (TParameterType)GetDataObjectPropertyValue("ParamType");
        }

        /// <summary>
        /// Sets the type of the parameter.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetParamType(TParameterType newValue)
        {
            SetDataObjectPropertyValue("ParamType", newValue);
            OnPropertyChanged("ParamType");
        }

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        /// <returns>The unique id.</returns>
        private string GetUniqueId()
        {
            if (DataObjectsInternal == null) return null;

            return (string)GetDataObjectPropertyValue("UniqueId");
        }

        /// <summary>
        /// Sets the unique id.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetUniqueId(string newValue)
        {
            SetDataObjectPropertyValue("UniqueId", newValue);
            OnPropertyChanged("UniqueId");
        }

        /// <summary>
        /// Gets whether the parameter allows database synchronization.
        /// </summary>
        /// <returns>True if the synchronization is allowed; false otherwise.</returns>
        private bool GetAllowDatabaseSynchronize()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("AllowDatabaseSynchronize");
        }

        /// <summary>
        /// Sets whether the parameter allows database synchronization.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetAllowDatabaseSynchronize(bool newValue)
        {
            SetDataObjectPropertyValue("AllowDatabaseSynchronize", newValue);
            OnPropertyChanged("AllowDatabaseSynchronize");
        }

        /// <summary>
        /// Gets whether the parameter allows library synchronization.
        /// </summary>
        /// <returns>True if the synchronization is allowed; false otherwise.</returns>
        private bool GetAllowLibrarySynchronize()
        {
            if (DataObjectsInternal == null) return false;

            return (bool)GetDataObjectPropertyValue("AllowLibrarySynchronize");
        }

        /// <summary>
        /// Sets whether the parameter allows library synchronization.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetAllowLibrarySynchronize(bool newValue)
        {
            SetDataObjectPropertyValue("AllowLibrarySynchronize", newValue);
            OnPropertyChanged("AllowLibrarySynchronize");
        }

        /// <summary>
        /// Gets the name of the parent of the parameter.
        /// </summary>
        /// <returns>The name of the parent.</returns>
        private string GetParentName()
        {
            if (DataObjectsInternal == null) return null;
            return (string)GetDataObjectPropertyValue("ParentName");
        }

        /// <summary>
        /// Gets the designator of the parent of the parameter.
        /// </summary>
        /// <returns>The designator of the parent.</returns>
        private string GetParentDesignator()
        {
            if (DataObjectsInternal == null) return null;
            return (string)GetDataObjectPropertyValue("ParentDesignator");
        }

        /// <summary>
        /// Gets whether the parameter could override the library primitive.
        /// </summary>
        /// <returns>True if the the parameter could override the library primitive; false otherwise.</returns>
        private bool GetOverrideLibraryPrimitive()
        {
            if (DataObjectsInternal == null) return false;
            return (bool)GetDataObjectPropertyValue("OverrideLibraryPrimitive");
        }

        /// <summary>
        /// Sets whether the parameter could override the library primitive.
        /// </summary>
        /// <param name="newValue">The value to be applied.</param>
        private void SetOverrideLibraryPrimitive(bool newValue)
        {
            SetDataObjectPropertyValue("OverrideLibraryPrimitive", newValue);
            OnPropertyChanged("OverrideLibraryPrimitive");
        }
    }
}
