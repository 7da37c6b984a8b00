/*
 * Presents harness bundle data objects as editable properties in a property panel. Nearly every
 * property reads and writes its value by name through the base class's GetDataObjectPropertyValue
 * and SetDataObjectPropertyValue. Each setter is wrapped in its own suppression flag so that a
 * nested call to the same setter is ignored. Changing Length also recalculates
 * IsLengthSetManually, tells the first data object that its sub-line content changed, and runs
 * OnReload. OnReload raises change notifications for the sub-line lists and for the nested
 * BundleObjectsViewModel. Navigation requests go to the injected INavigationSchService with the
 * whole current selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.Contracts.Common;
using Melnotro.Designer.InteractiveProperties.Contracts.ViewModels;
using Melnotro.Designer.InteractiveProperties.Providers.Harness.DataModel;
using InteractiveProperties.Providers.Harness.DataModel.Wrappers.HarnessBunchObjects;
using InteractiveProperties.Providers.Harness.Views.Behaviors;
using InteractiveProperties.Providers.Harness.Views.ViewModels;
using InteractiveProperties.Providers.Harness.Views.ViewModels.Collections;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Contract;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.Services;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.DataModel.ValueConverters;
using Melnotro.Designer.InteractiveProperties.Providers.SCH.Views;
using Melnotro.Designer.InteractiveProperties.Views;
using Melnotro.Controls.Wpf;
using InteractiveProperties.Providers.Harness.Views.Contracts;
using InteractiveProperties.Providers.Harness.Views.Properties;
using Rt_Schematic;

namespace Melnotro.Designer.InteractiveProperties.Providers.Harness.Views
{
    /// <summary>
    /// Extends the wire-with-parameters view model with bundle-specific properties and also acts as
    /// the IHarnessBundleObjectsSource handed to its own nested collection view model.
    /// </summary>
    [WarmUp]
    public class SchHarnessBundleViewModel : SchWireWithParamsViewModel, IHarnessBundleObjectsSource
    {
        #region Backing fields
        /// <summary>
        /// Kept here as well as passed to the base constructor, because NavigateToProperty calls it
        /// directly.
        /// </summary>
        private readonly INavigationSchService navigationSchService;
        /// <summary>
        /// Each _suppress flag belongs to one setter and is true only while that setter is writing
        /// its value. A call to the same setter made during the write does nothing instead of
        /// recursing.
        /// </summary>
        private bool _suppressLength;
        private bool _suppressIsLengthSetManually;
        private bool _suppressShowBreakSymbol;
        private bool _suppressDesignatorVisible;
        private bool _suppressDesignatorLocked;
        private bool _suppressCommentVisible;
        private bool _suppressCommentLocked;
        private bool _suppressLengthParameterVisible;
        private bool _suppressLengthParameterLocked;
        #endregion

        #region Constructors
        /// <summary>
        /// The same navigation, analytics and settings services go to the base class, and only the
        /// navigation service is also stored locally.
        /// </summary>
        public SchHarnessBundleViewModel(INavigationSchService navigationSchService, IAnalyticsService analyticsService, ISettingsService settingsService) : base(navigationSchService, analyticsService, settingsService)
        {
            this.navigationSchService = navigationSchService;
            // The collection view model receives this instance as its bundle objects source. It is
            // created once and never replaced, because the property has no setter.
            BundleObjectsViewModel = new SchHarnessBundleObjectsCollectionViewModel(this);
        }
        #endregion

        #region Public properties
        [HiddenForMultiselection]
        public SchHarnessBundleObjectsCollectionViewModel BundleObjectsViewModel { get; }

        /// <summary>
        /// Both dictionaries are returned from EnumsDescriptionUtils on every read, so the view
        /// model keeps no copy of its own.
        /// </summary>
        public Dictionary<bool, string> IsLengthSetManuallyDescriptions => EnumsDescriptionUtils.IsLengthSetManuallyDescriptions;

        public Dictionary<TSize, string> LineWidthDescription => EnumsDescriptionUtils.LineWidthDescription;

        /// <summary>
        /// The cast passes a null value through as null, but a stored value of any other type
        /// throws InvalidCastException.
        /// </summary>
        public IReadOnlyList<IHarnessBundleObject> SubLinesContent => (IReadOnlyList<IHarnessBundleObject>)GetDataObjectPropertyValue("SubLinesContent");

        public IReadOnlyList<IHarnessBundleAssignableObject> AssignableSubLinesContent => (IReadOnlyList<IHarnessBundleAssignableObject>)GetDataObjectPropertyValue("AssignableSubLinesContent");

        public string AssignedSubLinesContentNames => (string)GetDataObjectPropertyValue("AssignedSubLinesContentNames");

        /// <summary>
        /// Navigation is allowed only when all five of these states are false. For example, it is
        /// disabled while an object is being placed or dragged, or while a dialog is open.
        /// </summary>
        public bool CanNavigateToObject => !IsInSchLibrary && !IsPlacing && !IsPrimitiveDefaults && !IsDragging && !IsDialogMode;
        
        /// <summary>
        /// Names the property that gets keyboard focus first when the panel opens.
        /// </summary>
        public override string DefaultFocusedPropertyName => "Designator";

        public string Designator
        {
            get
            {
                return (string)GetDataObjectPropertyValue("Designator");
            }
            set
            {
                // The static Equals compares the new value with the current one, including null
                // values. An unchanged value causes no write and no notification, but null and an
                // empty string count as different.
                if (!Equals(Designator, value))
                {
                    SetDataObjectPropertyValue("Designator", value);
                    OnPropertyChanged(nameof(Designator));
                }
            }
        }

        public string Comment
        {
            get
            {
                return (string)GetDataObjectPropertyValue("Comment");
            }
            set
            {
                if (!Equals(Comment, value))
                {
                    SetDataObjectPropertyValue("Comment", value);
                    OnPropertyChanged(nameof(Comment));
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Runs the base reload first and then re-raises the derived list properties, so their
        /// bindings read the refreshed data objects. OnLengthChanged calls this method too.
        /// </summary>
        protected override void OnReload()
        {
            base.OnReload();
            // names of sheet objects might have been changed so these lists has to be updated
            OnPropertyChanged(nameof(SubLinesContent));
            OnPropertyChanged(nameof(AssignableSubLinesContent));
            OnPropertyChanged(nameof(AssignedSubLinesContentNames));

            // Passes the reload on to the nested collection view model, whose bindings are not
            // covered by this view model's own notifications.
            BundleObjectsViewModel.NotifyPropertiesChanged();
        }

        private ICommand selectingWiresForBundleComboBoxClosedCommand;
        /// <summary>
        /// The command is built on first access and then cached, so every binding gets the same
        /// instance.
        /// </summary>
        public ICommand SelectingWiresForBundleComboBoxClosedCommand => selectingWiresForBundleComboBoxClosedCommand ?? (selectingWiresForBundleComboBoxClosedCommand = new SimpleCommand(SelectingWiresForBundleComboBoxClosed));

        /// <summary>
        /// Only SubLinesContent is refreshed here. The assignable list and the assigned names wait
        /// for the next OnReload.
        /// </summary>
        private void SelectingWiresForBundleComboBoxClosed()
        {
            OnPropertyChanged(nameof(SubLinesContent));
        }
        #endregion

        #region Overrides of BaseViewModel
        /// <summary>
        /// A new list holding only HarnessBundleBehavior is returned on every call.
        /// </summary>
        public override IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return new List<Type>() { typeof(HarnessBundleBehavior) };
        }

        /// <summary>
        /// Designator values go through BackspaceRemovalValueConverter.Default. Every other
        /// property name gets null, meaning no post-processing converter.
        /// </summary>
        public override IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            switch (propertyName)
            {
                case "Designator":
                    return BackspaceRemovalValueConverter.Default;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Only the first selected data object is read, so when several bundles are selected only
        /// the first one's sub-line content appears here. The result is null when DataObjects is
        /// null or empty.
        /// </summary>
        public IEnumerable<IHarnessBundleObject> BundleObjects
        {
            get
            {
                var firstDataObject = DataObjects?.FirstOrDefault();
                return firstDataObject?.SubLinesContent;
            }
        }

        private ICommand navigateToObjectCommand;
        /// <summary>
        /// The command parameter is a property name, which is passed on unchanged to
        /// NavigateToProperty.
        /// </summary>
        public ICommand NavigateToObjectCommand => navigateToObjectCommand ?? (navigateToObjectCommand = new RelayCommand<string>(NavigateToProperty));

        private void NavigateToProperty(string propertyName)
        {
            // The whole selection is passed, not just the first object, together with the property
            // name taken from the command parameter.
            navigationSchService.NavigateToObjectsWithParameter(DataObjects, propertyName);
        }

        #region partial properties

        [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnoreAttribute]
        public override Type DataObjectType => typeof(SchHarnessBundleDataObject);

        [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnoreAttribute]
        public IEnumerable<SchHarnessBundleDataObject> DataObjects
        {
            get
            {
                // Cast is lazy, so an element that is not a SchHarnessBundleDataObject throws only
                // when the sequence is enumerated. The result is null while DataObjectsInternal is
                // null.
                return DataObjectsInternal?.Cast<SchHarnessBundleDataObject>();
            }
            set
            {
                // The check compares references, so assigning the same instance again raises no
                // notification. A different collection holding equal items still replaces the
                // field and raises the event.
                if (ReferenceEquals(DataObjectsInternal, value))
                {
                    return;
                }

                DataObjectsInternal = value;
                OnPropertyChanged(nameof(DataObjects));
            }
        }

        [Melnotro.Designer.InteractiveProperties.Views.ViewGeneratorIgnoreAttribute]
        public override string DataObjectTypeDisplayName => Resources.HarnessBundleText;

        /// <summary>
        /// Runs after a Length write completes. The new length is compared with the drawn length:
        /// with a drawn length of 1000 and an entered value of 1200, IsLengthSetManually becomes
        /// true, and entering 1000 sets it back to false.
        /// </summary>
        private void OnLengthChanged()
        {
            IsLengthSetManually = !Length.Equals(DrawnLength);
            // Only the first data object is told that its sub-line content changed, and nothing
            // happens when the selection is null or empty.
            DataObjects?.FirstOrDefault()?.OnSubLineContentChanged();
            // The reload refreshes the sub-line lists and names, which may depend on the new
            // length.
            OnReload();
        }
        #endregion

        #region public properties
        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<long> Length
        {
            get 
            {
                return GetLength();
            }

            set
            {
                // A Length assignment made while SetLength is already running, for example from a
                // change notification, is skipped entirely, including OnLengthChanged.
                if (!_suppressLength)
                {
                    try
                    {
                        _suppressLength = true;
                        SetLength(value);
                    }
                    finally
                    {
                        // The finally block clears the flag even if SetLength throws, so later
                        // edits are not blocked. An exception does skip OnLengthChanged, because
                        // that call sits outside the try block.
                        _suppressLength = false;
                    }

                    // The flag is already cleared at this point, so the IsLengthSetManually write
                    // inside OnLengthChanged goes through its own guard and not this one.
                    OnLengthChanged();
                }
            }
        }

        

        /// <summary>
        /// Read-only, with no setter. OnLengthChanged uses it as the reference value when deciding
        /// whether the length was entered by hand.
        /// </summary>
        [HiddenWhenPlacing]
        [ConverterType("SchLengthValueConverter")]
        public SmartNumericValue<long> DrawnLength
        {
            get
            {
                return GetDrawnLength();
            }
        }

        public bool IsLengthSetManually
        {
            get
            {
                return GetIsLengthSetManually();
            }

            set
            {
                // This setter and the setters below use the same guard as Length but only write
                // the value. None of them runs any follow-up step like OnLengthChanged.
                if (!_suppressIsLengthSetManually)
                {
                    try
                    {
                        _suppressIsLengthSetManually = true;
                        SetIsLengthSetManually(value);
                    }
                    finally
                    {
                        _suppressIsLengthSetManually = false;
                    }
                }
            }
        }

        public bool ShowBreakSymbol
        {
            get
            {
                return GetShowBreakSymbol();
            }

            set
            {
                if (!_suppressShowBreakSymbol)
                {
                    try
                    {
                        _suppressShowBreakSymbol = true;
                        SetShowBreakSymbol(value);
                    }
                    finally
                    {
                        _suppressShowBreakSymbol = false;
                    }
                }
            }
        }

        public bool DesignatorVisible
        {
            get
            {
                return GetDesignatorVisible();
            }

            set
            {
                if (!_suppressDesignatorVisible)
                {
                    try
                    {
                        _suppressDesignatorVisible = true;
                        SetDesignatorVisible(value);
                    }
                    finally
                    {
                        _suppressDesignatorVisible = false;
                    }
                }
            }
        }

        public bool DesignatorLocked
        {
            get
            {
                return GetDesignatorLocked();
            }

            set
            {
                if (!_suppressDesignatorLocked)
                {
                    try
                    {
                        _suppressDesignatorLocked = true;
                        SetDesignatorLocked(value);
                    }
                    finally
                    {
                        _suppressDesignatorLocked = false;
                    }
                }
            }
        }

        public bool CommentVisible
        {
            get
            {
                return GetCommentVisible();
            }

            set
            {
                if (!_suppressCommentVisible)
                {
                    try
                    {
                        _suppressCommentVisible = true;
                        SetCommentVisible(value);
                    }
                    finally
                    {
                        _suppressCommentVisible = false;
                    }
                }
            }
        }

        public bool CommentLocked
        {
            get
            {
                return GetCommentLocked();
            }

            set
            {
                if (!_suppressCommentLocked)
                {
                    try
                    {
                        _suppressCommentLocked = true;
                        SetCommentLocked(value);
                    }
                    finally
                    {
                        _suppressCommentLocked = false;
                    }
                }
            }
        }

        public bool LengthParameterVisible
        {
            get
            {
                return GetLengthParameterVisible();
            }

            set
            {
                if (!_suppressLengthParameterVisible)
                {
                    try
                    {
                        _suppressLengthParameterVisible = true;
                        SetLengthParameterVisible(value);
                    }
                    finally
                    {
                        _suppressLengthParameterVisible = false;
                    }
                }
            }
        }

        public bool LengthParameterLocked
        {
            get
            {
                return GetLengthParameterLocked();
            }

            set
            {
                if (!_suppressLengthParameterLocked)
                {
                    try
                    {
                        _suppressLengthParameterLocked = true;
                        SetLengthParameterLocked(value);
                    }
                    finally
                    {
                        _suppressLengthParameterLocked = false;
                    }
                }
            }
        }

        /// <summary>
        /// Read-only and taken from the data objects. It has no guard flag because it cannot be
        /// set.
        /// </summary>
        public THarnessLengthUnit LengthUnit
        {
            get { return GetLengthUnit(); }
        }
        #endregion

        #region Private body of get-properties
        
        /// <summary>
        /// Returns null when no data objects are attached. Otherwise the boxed value is unboxed as
        /// long and then converted to SmartNumericValue&lt;long&gt;, so a boxed value of any other
        /// numeric type throws InvalidCastException.
        /// </summary>
        private SmartNumericValue<long> GetLength()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<long>)(long)GetDataObjectPropertyValue("Length");
        }

        /// <summary>
        /// The data objects are written first, so handlers of the change notification read the
        /// updated value through GetLength.
        /// </summary>
        private void SetLength(SmartNumericValue<long> newValue)
        {
            SetDataObjectPropertyValue("Length", newValue);
            OnPropertyChanged(nameof(Length));
        }

        /// <summary>
        /// Uses the same null handling and the same long unboxing as GetLength.
        /// </summary>
        private SmartNumericValue<long> GetDrawnLength()
        {
            if (DataObjectsInternal == null)
                return null;

            return (SmartNumericValue<long>)(long)GetDataObjectPropertyValue("DrawnLength");
        }

        /// <summary>
        /// This getter and the bool getters below return false when no data objects are attached,
        /// so an empty panel shows every flag as unset. They do not read a stored value in that
        /// case.
        /// </summary>
        private bool GetIsLengthSetManually()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("IsLengthSetManually");
        }

        /// <summary>
        /// This setter and the bool setters below follow the same pattern of writing the named
        /// property and then raising its change notification, which the public setters call inside
        /// their guards.
        /// </summary>
        private void SetIsLengthSetManually(bool newValue)
        {
            SetDataObjectPropertyValue("IsLengthSetManually", newValue);
            OnPropertyChanged(nameof(IsLengthSetManually));
        }

        private bool GetShowBreakSymbol()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("ShowBreakSymbol");
        }

        private void SetShowBreakSymbol(bool newValue)
        {
            SetDataObjectPropertyValue("ShowBreakSymbol", newValue);
            OnPropertyChanged(nameof(ShowBreakSymbol));
        }

        private bool GetDesignatorVisible()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("DesignatorVisible");
        }

        private void SetDesignatorVisible(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorVisible", newValue);
            OnPropertyChanged(nameof(DesignatorVisible));
        }

        private bool GetDesignatorLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("DesignatorLocked");
        }

        private void SetDesignatorLocked(bool newValue)
        {
            SetDataObjectPropertyValue("DesignatorLocked", newValue);
            OnPropertyChanged(nameof(DesignatorLocked));
        }

        private bool GetCommentVisible()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("CommentVisible");
        }

        private void SetCommentVisible(bool newValue)
        {
            SetDataObjectPropertyValue("CommentVisible", newValue);
            OnPropertyChanged(nameof(CommentVisible));
        }

        private bool GetCommentLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("CommentLocked");
        }

        private void SetCommentLocked(bool newValue)
        {
            SetDataObjectPropertyValue("CommentLocked", newValue);
            OnPropertyChanged(nameof(CommentLocked));
        }

        private bool GetLengthParameterVisible()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("LengthParameterVisible");
        }

        private void SetLengthParameterVisible(bool newValue)
        {
            SetDataObjectPropertyValue("LengthParameterVisible", newValue);
            OnPropertyChanged(nameof(LengthParameterVisible));
        }

        private bool GetLengthParameterLocked()
        {
            if (DataObjectsInternal == null)
                return false;

            return (bool)GetDataObjectPropertyValue("LengthParameterLocked");
        }

        private void SetLengthParameterLocked(bool newValue)
        {
            SetDataObjectPropertyValue("LengthParameterLocked", newValue);
            OnPropertyChanged(nameof(LengthParameterLocked));
        }

        /// <summary>
        /// Returns the enum's zero value when no data objects are attached. Otherwise it unboxes
        /// the stored value as THarnessLengthUnit.
        /// </summary>
        private THarnessLengthUnit GetLengthUnit()
        {
            if (DataObjectsInternal == null)
                return default(THarnessLengthUnit);

            return (THarnessLengthUnit)GetDataObjectPropertyValue("LengthUnit");
        }
        #endregion
    }
}
