/*
 * Presents harness connector type labels in the schematic property panel. Each bound property
 * reads by name through GetDataObjectPropertyValue and returns a fixed default when no data
 * objects are set. Each write goes through SetDataObjectPropertyValue and is followed by a change
 * notification. A per-property flag makes a setter ignore any assignment that arrives while its
 * own write is still in progress. Navigation passes the current data objects to the injected
 * navigation service, and only the Text property gets a post-processing converter for special
 * symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using ViewsResources = InteractiveProperties.Providers.SCH.Views.Properties.Resources;
using Melnotro.Designer.InteractiveProperties.Common;
using Melnotro.Designer.InteractiveProperties.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Views;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.SCH.Views
{
    /// <summary>
    /// As an INavigableViewModel, it takes its Name and ParentName from resource strings and never
    /// shows the name or lets it be edited. Whether navigation is offered is reported by
    /// CanNavigateToObject.
    /// </summary>
    [WarmUp]
    public class SchHarnessConnectorTypeViewModel : SchComplexTextViewModel, INavigableViewModel
    {
        private readonly INavigationSchService navigationSchService;
        /// <summary>
        /// Null until NavigateToObjectCommand is first read; the command created then is reused for
        /// every later read.
        /// </summary>
        private ICommand navigateToObjectCommand;
        
        #region Ctor

        public SchHarnessConnectorTypeViewModel(INavigationSchService navigationSchService)
        {
            this.navigationSchService = navigationSchService;
        }
        #endregion

        public ICommand NavigateToObjectCommand
        {
            get
            {
                // The can-execute predicate always returns true. The command's name and this view
                // model are passed to RelayCommand along with the action.
                return navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand(p =>
                {
                    NavigateToParent();
                }, p =>
                {
                    return true;
                }, "NavigateToObjectCommand", this));
            }
        }

        private void NavigateToParent()
        {
            // Passes the whole current set of data objects, with both flags false. DataObjects
            // returns null when no objects are set.
            navigationSchService.NavigateToObjects(DataObjects, false, false);
        }

        public bool ShowName => false;

        public bool NameIsReadOnly => true;

        public string Name
        {
            get
            {
                return ViewsResources.HarnessTypeText;
            }
        }

        public string ParentName
        {
            get
            {
                return ViewsResources.HarnessConnectorText;
            }
        }

        public bool CanNavigateToObject
        {
            get
            {
                // Navigation is offered only when none of placing, primitive defaults, dragging or
                // dialog mode is in effect.
                return !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;
            }
        }

        /// <summary>
        /// Only the exact, case-sensitive name "Text" gets SpecialSymbolConverter.Default. Every
        /// other property gets null.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            if (propertyName == "Text")
            {
                return SpecialSymbolConverter.Default;
            }
            else
            {
                return null;
            }
        }

        #region Properties

        [ViewGeneratorIgnore]
        public override Type DataObjectType
        {
            get
            {
                return typeof(SchHarnessConnectorTypeDataObject);
            }
        }

        [ViewGeneratorIgnore]
        public IEnumerable<SchHarnessConnectorTypeDataObject> DataObjects
        {
            get
            {
                // The collection is read once into a local, so the null check and the cast work on
                // the same reference.
                var internalItems = DataObjectsInternal;
                if (internalItems == null)
                {
                    return null;
                }

                // Cast is lazy. An item that is not a SchHarnessConnectorTypeDataObject throws
                // InvalidCastException only when the sequence is enumerated.
                return internalItems.Cast<SchHarnessConnectorTypeDataObject>();
            }
            set
            {
                // Assigning the same instance again does nothing and raises no notification. A
                // different collection with identical contents still replaces the objects and
                // notifies.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }

                DataObjectsInternal = value;

                OnPropertyChanged("DataObjects");
            }
        }

        [ViewGeneratorIgnore]
        public override string DataObjectTypeDisplayName => "Parameter";

        [ViewGeneratorIgnore]
        public override string DefaultFocusedPropertyName => "Text";

        #region Location

        /// <summary>
        /// Values pass through the converter registered as SchLengthValueConverter, and the
        /// property is hidden while placing.
        /// </summary>
        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> X
        {
            get
            {
                return GetX();
            }
            set
            {
                // If SetX is already running, this assignment is dropped. This covers a nested set
                // raised by the OnPropertyChanged("X") inside SetX.
                if (!supressX)
                {
                    try
                    {
                        supressX = true;
                        SetX(value);
                    }
                    finally
                    {
                        // Clearing the flag in finally means an exception thrown by SetX cannot
                        // leave X ignoring every later write.
                        supressX = false;
                    }
                }
            }
        }
        /// <summary>
        /// True only for the duration of a SetX call made from the X setter.
        /// </summary>
        private bool supressX;

        [ConverterType("SchLengthValueConverter")]
        [HiddenWhenPlacing]
        public SmartNumericValue<int> Y
        {
            get
            {
                return GetY();
            }
            set
            {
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

        #endregion Location

        public TRotationBy90 Rotation
        {
            get
            {
                return GetRotation();
            }
            set
            {
                // Same re-entry guard as X; supressRotation is reset in finally.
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

        public bool Locked
        {
            get
            {
                return GetLocked();
            }
            set
            {
                // Same re-entry guard as X, for Locked.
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

        public TextJustification Justification
        {
            get
            {
                return GetJustification();
            }
            set
            {
                // Same re-entry guard as X, for Justification.
                if (!supressJustification)
                {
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
        }
        private bool supressJustification;

        public string Text
        {
            get
            {
                return GetText();
            }
            set
            {
                // Same re-entry guard as X. Text is also the default focused property and the only
                // one with a postprocess converter.
                if (!supressText)
                {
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
        }

        private bool supressText;

        public bool ShowText
        {
            get
            {
                return GetShowText();
            }
            set
            {
                // Same re-entry guard as X, for ShowText.
                if (!supressShowText)
                {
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
        }

        private bool supressShowText;

        /// <summary>
        /// No setter; callers get the wrapper object itself, and any change is made on that object
        /// rather than assigned here.
        /// </summary>
        public SchFontWrapper Font
        {
            get
            {
                return GetFont();
            }
        }

        /// <summary>
        /// Read-only; the value comes straight from the data objects by the name
        /// "ParentDesignator".
        /// </summary>
        public string ParentDesignator
        {
            get
            {
                return GetParentDesignator();
            }
        }

        #endregion Properties

        #region Value Setters and Getters
        private SmartNumericValue<int> GetX()
        {
            // Null when no objects are set, so the bound field shows no value.
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // The boxed result is unboxed to int and then converted to SmartNumericValue<int>; for
            // example, a boxed 100 becomes 100 and then the smart value. A null or non-int result
            // throws at the unboxing step.
            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("X");
        }

        private void SetX(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("X", newValue);
            // The notification is raised while supressX is still true, so if it leads to X being
            // set again, that write is ignored.
            OnPropertyChanged("X");
        }

        private SmartNumericValue<int> GetY()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (SmartNumericValue<int>)(int)GetDataObjectPropertyValue("Y");
        }

        private void SetY(SmartNumericValue<int> newValue)
        {
            SetDataObjectPropertyValue("Y", newValue);
            OnPropertyChanged("Y");
        }

        private TRotationBy90 GetRotation()
        {
            if (DataObjectsInternal == null)
            {
                // With no objects set, the rotation reads as eRotate0.
                return TRotationBy90.eRotate0;
            }

            return (TRotationBy90)GetDataObjectPropertyValue("Rotation");
        }

        private void SetRotation(TRotationBy90 newValue)
        {
            SetDataObjectPropertyValue("Rotation", newValue);
            OnPropertyChanged("Rotation");
        }

        private bool GetLocked()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            // Unboxing cast, so a null result throws instead of reading as false.
            return (bool)GetDataObjectPropertyValue("Locked");
        }

        private void SetLocked(bool newValue)
        {
            SetDataObjectPropertyValue("Locked", newValue);
            OnPropertyChanged("Locked");
        }

        private TextJustification GetJustification()
        {
            if (DataObjectsInternal == null)
            {
                // With no objects set, the justification reads as BottomLeft.
                return TextJustification.BottomLeft;
            }

            return (TextJustification)GetDataObjectPropertyValue("Justification");
        }

        private void SetJustification(TextJustification newValue)
        {
            SetDataObjectPropertyValue("Justification", newValue);
            OnPropertyChanged("Justification");
        }

        private string GetText()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // A reference cast, so a null result passes through as null; any non-string value
            // throws InvalidCastException.
            return (string)GetDataObjectPropertyValue("Text");
        }

        private void SetText(string newValue)
        {
            SetDataObjectPropertyValue("Text", newValue);
            OnPropertyChanged("Text");
        }

        private bool GetShowText()
        {
            if (DataObjectsInternal == null)
            {
                return false;
            }

            return (bool)GetDataObjectPropertyValue("ShowText");
        }

        private void SetShowText(bool newValue)
        {
            SetDataObjectPropertyValue("ShowText", newValue);
            OnPropertyChanged("ShowText");
        }

        private SchFontWrapper GetFont()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            // Fails with InvalidCastException if the stored "Font" value is not a SchFontWrapper.
            return (SchFontWrapper)GetDataObjectPropertyValue("Font");
        }

        private string GetParentDesignator()
        {
            if (DataObjectsInternal == null)
            {
                return null;
            }

            return (string)GetDataObjectPropertyValue("ParentDesignator");
        }

        #endregion Value Setters and Getters
    }
}
