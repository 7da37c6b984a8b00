using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    /// <summary>
    /// Base of the panel's view models: its public properties, less those marked
    /// ViewGeneratorIgnore, are the properties the panel shows; the data objects of the selection
    /// are held here, and behaviours attached by the behaviour service decide what is enabled and
    /// visible.
    /// </summary>
    public abstract class BaseViewModel : IViewModel, INotifyPropertyChanged, IDisposable
    {
        private readonly List<IBehavior> behaviors = new List<IBehavior>();
        private ViewModelPropertyCollection propertyList;
        private List<IDisposable> deferredCollectionUpdate;
        private int updateCount;
        private int suppressDisposingCount;

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<WrapperPropertyChangeEventArg> WrapperPropertyChange;

        /// <summary>Raised when the outermost EndUpdate ends an update.</summary>
        public event EventHandler EndUpdateCompleted;

        #region Data objects

        [ViewGeneratorIgnore]
        public virtual Type DataObjectType => null;

        [ViewGeneratorIgnore]
        public virtual string DataObjectTypeDisplayName => DataObjectType?.Name;

        protected IEnumerable<IDataObject> DataObjectsInternal { get; set; }

        protected bool HasDataObjects => DataObjectsInternal?.Any() ?? false;

        [ViewGeneratorIgnore]
        public virtual IEnumerable<IDataObject> DataObjects
        {
            get => DataObjectsInternal;
            set
            {
                if (DataObjectsInternal == value)
                {
                    return;
                }

                var oldDataObjects = DataObjectsInternal?.ToList() ?? new List<IDataObject>();
                foreach (var dataObject in suppressDisposingCount == 0 ? oldDataObjects : new List<IDataObject>())
                {
                    OnDataObjectUnassigned(dataObject);
                }
                DataObjectsInternal = value;
                foreach (var dataObject in value?.ToList() ?? new List<IDataObject>())
                {
                    if (suppressDisposingCount == 0 || !oldDataObjects.Contains(dataObject))
                    {
                        OnDataObjectAssigned(dataObject);
                    }
                }
                CheckViewModelEnabled();
                OnPropertyChanged(nameof(DataObjects));
                OnPropertyChanged(nameof(ObjectCount));
            }
        }

        /// <summary>
        /// While suppressed, swapping DataObjects keeps the old objects assigned; the caller
        /// releases the ones it dropped with DisposeDataObject.
        /// </summary>
        protected void BeginSuppressDisposing() => suppressDisposingCount++;

        protected void EndSuppressDisposing() => suppressDisposingCount--;

        /// <summary>Releases data objects the view model dropped: unassigned, then disposed.</summary>
        protected void DisposeDataObject(IEnumerable<IDataObject> dataObjects)
        {
            foreach (var dataObject in dataObjects.ToList())
            {
                OnDataObjectUnassigned(dataObject);
                (dataObject as IDisposable)?.Dispose();
            }
        }

        /// <summary>Called for each data object the panel hands to this view model, once it is in DataObjects.</summary>
        public virtual void OnDataObjectAssigned(IDataObject dataObject)
        {
        }

        /// <summary>Called for each data object the panel takes from this view model, while it is still in DataObjects.</summary>
        public virtual void OnDataObjectUnassigned(IDataObject dataObject)
        {
        }

        /// <summary>True when every selected data object can be edited.</summary>
        [ViewGeneratorIgnore]
        public virtual bool IsEditable => DataObjectsInternal?.All(o => (o as BaseDataObject)?.IsEditable ?? true) ?? true;

        [ViewGeneratorIgnore]
        public bool ViewModelEnabled { get; protected set; } = true;

        /// <summary>The property the view focuses first; none by default.</summary>
        [ViewGeneratorIgnore]
        public virtual string DefaultFocusedPropertyName => null;

        /// <summary>The property the panel focuses now; the default one unless the state of the selection or a focused nested object picks another.</summary>
        public virtual string FocusedPropertyName
        {
            get => focusedPropertyName ?? DefaultFocusedPropertyName;
            set
            {
                focusedPropertyName = value;
                OnPropertyChanged(nameof(FocusedPropertyName));
            }
        }

        private string focusedPropertyName;

        /// <summary>Focuses an object nested in the selection (an entry of a sheet symbol, a parameter); a view model with nested objects overrides it.</summary>
        public virtual void FocusNestedObject(object nestedObject)
        {
        }

        /// <summary>The view model is enabled while its selection can be edited.</summary>
        protected virtual void CheckViewModelEnabled()
        {
            ViewModelEnabled = IsEditable;
        }

        [ViewGeneratorIgnore]
        public virtual int ObjectCount => DataObjectsInternal?.Count() ?? 0;

        [ViewGeneratorIgnore]
        public bool MultiSelectionMode => ObjectCount > 1;

        [ViewGeneratorIgnore]
        public bool IsPlacing { get; set; }

        [ViewGeneratorIgnore]
        public bool IsShown { get; set; }

        private bool isDragging;

        /// <summary>While the selection is dragged in the document.</summary>
        [ViewGeneratorIgnore]
        public bool IsDragging
        {
            get => isDragging;
            set
            {
                if (isDragging != value)
                {
                    isDragging = value;
                    OnDraggingChanged();
                }
            }
        }

        protected virtual void OnDraggingChanged()
        {
        }

        [ViewGeneratorIgnore]
        public virtual MeasurementSystem MeasurementSystem =>
            DataObjectsInternal?.OfType<IMeasurementSystemProvider>().FirstOrDefault()?.MeasurementSystem ?? MeasurementSystem.Imperial;

        [ViewGeneratorIgnore]
        public virtual string ModelId => DataObjectType?.Name ?? GetType().Name;

        [ViewGeneratorIgnore]
        public virtual bool IsUpdating => updateCount > 0;

        /// <summary>Shown in a dialog rather than in the panel.</summary>
        [ViewGeneratorIgnore]
        public bool IsDialogMode { get; set; }

        [ViewGeneratorIgnore]
        public bool ShowTitle { get; set; } = true;

        /// <summary>Shows the properties embedded in another object's panel, as its data objects say.</summary>
        [ViewGeneratorIgnore]
        public bool IsEmbeddedProperties => DataObjectsInternal?.OfType<BaseDataObject>().Any(o => o.IsEmbeddedProperties) ?? false;

        /// <summary>Shows the defaults of new primitives rather than placed ones.</summary>
        [ViewGeneratorIgnore]
        public bool IsPrimitiveDefaults { get; set; }

        /// <summary>How the panel shows the selection; edits made outside the normal panel (placing, a dialog) are written as they come.</summary>
        [ViewGeneratorIgnore]
        public Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode DisplayMode { get; set; } = Melnotro.Designer.InteractiveProperties.Contracts.DataObjects.PropertiesPanelDisplayMode.Normal;

        [ViewGeneratorIgnore]
        public List<IViewModelProperty> ViewModelProperties => GetPropertyList().ToList();

        protected IViewModelPropertyCollection ViewModelPropertyList => GetPropertyList();

        /// <summary>The objects the post-selection filter leaves; all of them unless a view model filters.</summary>
        [ViewGeneratorIgnore]
        public virtual int SelectedObjectCount => GetSelectedObjectCount();

        protected virtual int GetSelectedObjectCount() => ObjectCount;

        [ViewGeneratorIgnore]
        public HashSet<string> UpdatedPropertiesEnabled { get; } = new HashSet<string>();

        [ViewGeneratorIgnore]
        public HashSet<string> UpdatedPropertiesVisible { get; } = new HashSet<string>();

        /// <summary>Lets the behaviours work out every property's enabled and visible state again.</summary>
        protected void ClearUpdatedProperties()
        {
            UpdatedPropertiesEnabled.Clear();
            UpdatedPropertiesVisible.Clear();
        }

        protected IAnalyticsService AnalyticsService => BaseViewModelDependenciesProvider.AnalyticsService;

        [ViewGeneratorIgnore]
        public virtual string Title => DataObjectTypeDisplayName;

        [ViewGeneratorIgnore]
        public virtual bool NeedsDisplayObjectCount => true;

        [ViewGeneratorIgnore]
        public virtual bool UseNotificationsPanel => false;

        [ViewGeneratorIgnore]
        public virtual bool HaveNotifications => false;

        [ViewGeneratorIgnore]
        public virtual IEnumerable<IPanelNotificationMessage> NotificationMessages => Enumerable.Empty<IPanelNotificationMessage>();

        /// <summary>
        /// The value of the named property on the first data object, which the panel shows; null
        /// when there are none. Whether every object agrees is GetPropertyValueDefined's answer.
        /// </summary>
        protected virtual object GetDataObjectPropertyValue(string propertyName) => GetDataObjectPropertyValue(propertyName, o => true);

        /// <summary>The same, read from the data objects that the filter takes only.</summary>
        protected object GetDataObjectPropertyValue(string propertyName, Func<IDataObject, bool> filter)
        {
            var dataObject = (DataObjectsInternal ?? Enumerable.Empty<IDataObject>()).FirstOrDefault(filter);
            return dataObject?.GetType().GetProperty(propertyName)?.GetValue(dataObject);
        }

        /// <summary>The named property's value on each data object, in their order; empty when there are none.</summary>
        protected IEnumerable<object> GetDataObjectsPropertyValues(string propertyName) =>
            (DataObjectsInternal ?? Enumerable.Empty<IDataObject>()).Select(o => o.GetType().GetProperty(propertyName)?.GetValue(o)).ToList();

        /// <summary>Writes the value to the named property of every data object, when the selection can be edited.</summary>
        protected virtual void SetDataObjectPropertyValue(string propertyName, object value) =>
            SetDataObjectPropertyValue(propertyName, value, true);

        /// <summary>With checkIsEditable, a selection that can't be edited keeps its value.</summary>
        protected virtual void SetDataObjectPropertyValue(string propertyName, object value, bool checkIsEditable)
        {
            if (checkIsEditable && !IsEditable)
            {
                return;
            }

            foreach (var dataObject in DataObjectsInternal ?? Enumerable.Empty<IDataObject>())
            {
                var propertyInfo = dataObject.GetType().GetProperty(propertyName);
                propertyInfo?.SetValue(dataObject, ComputeValue(propertyName, value, propertyInfo, dataObject));
            }
        }

        /// <summary>
        /// The value written to one data object: passed through the property's postprocess
        /// converter, and a smart numeric value computed, a relative one (+10, *2) from the object's
        /// own current value.
        /// </summary>
        protected object ComputeValue(string propertyName, object value, PropertyInfo propertyInfo, IDataObject dataObject)
        {
            var converter = GetPostprocessValueConverter(propertyName);
            if (converter != null && propertyInfo != null)
            {
                value = converter.Convert(value, propertyInfo.GetValue(dataObject));
            }

            if (value is Melnotro.Designer.InteractiveProperties.Contracts.Common.ISmartNumericValue smartNumeric
                && (propertyInfo == null || !propertyInfo.PropertyType.IsInstanceOfType(value)))
            {
                if (smartNumeric.IsCalculated && propertyInfo != null)
                {
                    smartNumeric.SetNumericParam(propertyInfo.GetValue(dataObject));
                }
                return smartNumeric.Compute();
            }

            return value;
        }

        /// <summary>The value of the calling property's namesake on the first data object; default when there is none.</summary>
        protected T GetDataObjectPropertyValue<T>([CallerMemberName] string propertyName = null) =>
            GetDataObjectPropertyValue(propertyName) is T value ? value : default;

        /// <summary>Writes the value to the calling property's namesake on every data object.</summary>
        protected void SetDataObjectPropertyValue<T>(T value, [CallerMemberName] string propertyName = null) =>
            SetDataObjectPropertyValue(propertyName, (object)value);

        /// <summary>A name and a text value take the named form, not the calling property's.</summary>
        protected void SetDataObjectPropertyValue(string propertyName, string value) =>
            SetDataObjectPropertyValue(propertyName, (object)value);

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Drops the data objects that belong to a document that is closing. A plain data object
        /// does not know its document, so only view models whose objects do override this.
        /// </summary>
        public virtual void CleanupDataObjectsForDocument(long documentComHashCode)
        {
        }

        public virtual void ImmediateCleanupExternalObjects()
        {
            ImmediateCleanupWrappers();
            DataObjectsInternal = null;
        }

        /// <summary>Lets go of the wrappers the view model made; view models with wrapper collections override it.</summary>
        public virtual void ImmediateCleanupWrappers()
        {
        }

        /// <summary>While set, collection updates register here and are released by the caller.</summary>
        public void SetDeferredCollectionUpdate(List<IDisposable> deferredCollectionUpdate)
        {
            this.deferredCollectionUpdate = deferredCollectionUpdate;
        }

        protected List<IDisposable> GetDeferredCollectionUpdate() => deferredCollectionUpdate;

        protected void AddDeferredCollectionUpdate(IDisposable update)
        {
            deferredCollectionUpdate?.Add(update);
        }

        public virtual void ActualizeMeasurementSystem()
        {
            foreach (var property in GetPropertyList())
            {
                property.UpdateValue();
            }
        }

        #endregion

        #region Properties

        public virtual IViewModelPropertyCollection GetPropertyList()
        {
            if (propertyList != null)
            {
                return propertyList;
            }

            propertyList = new ViewModelPropertyCollection();
            foreach (var propertyInfo in GetType().GetProperties()
                         .Where(p => !p.GetCustomAttributes(typeof(ViewGeneratorIgnoreAttribute), false).Any()))
            {
                propertyList.Add(CreateViewModelProperty(propertyInfo));
            }

            SetInitialState();
            return propertyList;
        }

        /// <summary>A single view model leaves nothing out.</summary>
        public virtual IViewModelPropertyCollection GetExceptPropertyList()
        {
            return new ViewModelPropertyCollection();
        }

        /// <summary>Has the view read every property again, with its enabled and visible state.</summary>
        public void RefreshView()
        {
            OnPropertyChanged(string.Empty);
        }

        protected IViewModelProperty CreateViewModelProperty(PropertyInfo propertyInfo)
        {
            var caption = (propertyInfo.GetCustomAttribute(typeof(DisplayNameAttribute)) as DisplayNameAttribute)?.DisplayName ?? propertyInfo.Name;
            var factory = BaseViewModelDependenciesProvider.FactoryPropertyViewModel;
            var property = factory != null
                ? factory.CreateViewModelProperty(caption, propertyInfo, propertyInfo.GetCustomAttribute(typeof(PropertyAttribute)) as PropertyAttribute)
                : new ViewModelProperty(propertyInfo) { Caption = caption };

            property.OnGetPropertyValue = GetPropertyValue;
            property.OnSetPropertyValue = SetPropertyValue;
            property.Visible = GetPropertyVisible(property.Name);
            property.Enabled = GetPropertyEnabled(property.Name);
            return property;
        }

        /// <summary>The named property of the data object's own type.</summary>
        protected static PropertyInfo GetPropertyByName(object dataObject, string propertyName) =>
            dataObject.GetType().GetProperty(propertyName);

        public IViewModelProperty GetPropertyByName(string propertyName)
        {
            return GetPropertyList().TryGetViewModelProperty(propertyName, out var property) ? property : null;
        }

        public virtual object GetPropertyValue(string propertyName)
        {
            return GetType().GetProperty(propertyName)?.GetValue(this);
        }

        public virtual void SetPropertyValue(string propertyName, object value)
        {
            var propertyInfo = GetType().GetProperty(propertyName);
            if (propertyInfo == null || !propertyInfo.CanWrite)
            {
                return;
            }

            AnalyticsService?.ReportPropertyValueChanged(this, propertyName);
            var start = StartRecordTime();
            BeginUpdate();
            try
            {
                propertyInfo.SetValue(this, value);
            }
            finally
            {
                EndUpdate();
            }

            SetValueDefined(propertyName);
            UpdateDependentProperties(propertyName);
            StopRecordTime(start, propertyName);
            OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// A value is defined when every selected object that has the property gives the same one,
        /// as the property's defined-value comparer (if any) tells; one object's value always is.
        /// </summary>
        public virtual bool GetPropertyValueDefined(IViewModelProperty prop)
        {
            if (prop == null || !MultiSelectionMode)
            {
                return prop != null;
            }

            var values = (DataObjectsInternal ?? Enumerable.Empty<IDataObject>())
                .Select(o => (Object: o, Property: o.GetType().GetProperty(prop.DataObjectPropertyName)))
                .Where(o => o.Property != null).Select(o => o.Property.GetValue(o.Object)).ToList();
            var comparer = GetDefinedValueComparer(prop.Name);
            return values.All(v => comparer?.DefinedEquals(values[0], v) ?? Equals(values[0], v));
        }

        /// <summary>As BaseBehavior tells it: the named property is listed and its value is defined for the selection.</summary>
        protected bool IsPropertyValueDefined(string propertyName)
        {
            var property = GetPropertyByName(propertyName);
            return property != null && property.ValueDefined;
        }

        protected virtual void SetValueDefined(string propName)
        {
            var property = GetPropertyByName(propName);
            if (property != null)
            {
                SetValueDefined(property);
            }
        }

        protected virtual void SetValueDefined(IViewModelProperty prop)
        {
            var wrapperDefinedValue = prop.GetValueAsWrapperDefinedValue();
            prop.ValueDefined = wrapperDefinedValue != null
                ? wrapperDefinedValue.SetDefinedValue(prop.Excluded ? false : (bool?)null, GetPropertyValueWrappers(prop.Name))
                : !prop.Excluded && GetPropertyValueDefined(prop);
        }

        public virtual IEnumerable<object> GetPropertyValueWrappers(string propName)
        {
            return Enumerable.Empty<object>();
        }

        /// <summary>The values an enum property offers: all of its members.</summary>
        public virtual IEnumerable<object> GetPropertyPossibleValues(PropertyInfo prop)
        {
            return prop.PropertyType.IsEnum ? Enum.GetValues(prop.PropertyType).Cast<object>() : null;
        }

        /// <summary>Reads the property's possible values again.</summary>
        public void UpdatePossibleValues(IViewModelProperty property)
        {
            if (property?.UnderlyingProperty != null)
            {
                property.PossibleValues = GetPropertyPossibleValues(property.UnderlyingProperty);
            }
        }

        public virtual bool UseRestrictedPossibleValues(PropertyInfo prop)
        {
            return false;
        }

        /// <summary>Whether a feature the view model shows is enabled; every feature is, unless a provider's view model says otherwise.</summary>
        public virtual bool IsEnabledFeature(string featureName) => true;

        /// <summary>The help topic of the panel: the data object's name less "DataObject" (PcbArcDataObject: PcbArc).</summary>
        public virtual string HelpTopic => GetDataObjectIdForHelpTopic();

        protected string GetDataObjectIdForHelpTopic() => DataObjectType?.Name.Replace("DataObject", string.Empty);

        /// <summary>The entry an external list property offers for "none"; no such entry by default.</summary>
        protected virtual object GetEmptySelectionForExternalListProperty(string propertyName) => null;

        /// <summary>The comparer that tells whether the selected objects' values of a property are one defined value; none by default.</summary>
        public virtual Melnotro.Designer.InteractiveProperties.Contracts.Common.IDefinedValueComparer GetDefinedValueComparer(string propertyName) => null;

        /// <summary>The converter that turns an accumulated value into the one written to each object; none by default.</summary>
        public virtual IPostprocessValueConverter GetPostprocessValueConverter(string propertyName)
        {
            return null;
        }

        /// <summary>Whether a multi-selection may show the property's values as one special string.</summary>
        public virtual bool CanShowSpecialStringForm(IViewModelProperty property)
        {
            return property != null && CanShowSpecialStringFormForProperty(property.Name);
        }

        /// <summary>Whether the property of this name may show the special string form; none by default.</summary>
        protected virtual bool CanShowSpecialStringFormForProperty(string propertyName) => false;

        /// <summary>Opens the host's special string form for the property the parameter names; the host shows it, so nothing is done here.</summary>
        protected virtual void ShowSpecialStringForm(object param)
        {
        }

        /// <summary>Whether the values are read again once a special string form was shown.</summary>
        protected virtual bool NeedsReloadAfterSpecialStringForm => false;

        public virtual bool IsAdvancedPropertyExcluded(IViewModelProperty property)
        {
            return false;
        }

        public virtual bool IsCombinedSelectionPropertyExcluded(IViewModelProperty property)
        {
            return false;
        }

        public virtual bool IsSummarizableProperty(string propertyName)
        {
            return false;
        }

        public virtual string GetSummarizeValueProperty(string propertyName)
        {
            return propertyName;
        }

        public virtual object Summarize(string propertyName, object[] values)
        {
            return values.FirstOrDefault();
        }

        public virtual void ProcessWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {
            EmitPropertyChangedEvent(viewModelPropertyName);
        }

        protected void RaiseWrapperPropertyChange(string viewModelPropertyName, IBaseWrapper wrapper, string wrapperPropertyName)
        {
            var args = new WrapperPropertyChangeEventArg(viewModelPropertyName, wrapper, wrapperPropertyName);
            WrapperPropertyChange?.Invoke(this, args);
            if (!args.Handled)
            {
                ProcessWrapperPropertyChange(viewModelPropertyName, wrapper, wrapperPropertyName);
            }
        }

        #endregion

        #region Cumulative changes

        private RelayCommand cancelCumulativeChangesCommand;

        /// <summary>Raised when a change of this view model is submitted to, applied from or cancelled in the change accumulation service.</summary>
        public event EventHandler<CumulativeChangesEventArgs> CumulativeChangesEvent;

        private static IChangeAccumulationService ChangeAccumulation => BaseViewModelDependenciesProvider.ChangeAccumulationService;

        protected void OnCumulativeChanges(CumulativeChangesEventType eventType) =>
            CumulativeChangesEvent?.Invoke(this, new CumulativeChangesEventArgs(eventType));

        /// <summary>Holds the value until the accumulated changes are applied.</summary>
        protected void SubmitCumulativeChange(string propertyName, object value)
        {
            ChangeAccumulation.SubmitChange(this, propertyName, value);
            OnCumulativeChanges(CumulativeChangesEventType.Submitted);
        }

        protected void SubmitCumulativeChange(IAccumulableCommandDescriptor commandDescriptor)
        {
            ChangeAccumulation.SubmitChange(this, commandDescriptor);
            OnCumulativeChanges(CumulativeChangesEventType.Submitted);
        }

        protected void CancelCumulativeChange(string propertyName)
        {
            ChangeAccumulation.CancelChange(this, propertyName);
            OnCumulativeChanges(CumulativeChangesEventType.Updated);
        }

        /// <summary>The pending value of the property; without one, the value the data objects share.</summary>
        protected object GetAccumulatedPropertyValue(string propertyName) =>
            ChangeAccumulation.HasAccumulatedPropertyValue(this, propertyName)
                ? ChangeAccumulation.GetAccumulatedPropertyValue(this, propertyName)
                : GetDataObjectPropertyValue(propertyName);

        protected bool HasAccumulatedChanges() => ChangeAccumulation.HasAccumulatedChanges(this);

        /// <summary>Whether a value of the property waits to be applied.</summary>
        protected bool HasAccumulatedProperty(string propertyName) => ChangeAccumulation.HasAccumulatedPropertyValue(this, propertyName);

        protected void ApplyCumulativeChanges(IViewModel viewModel)
        {
            ChangeAccumulation.ApplyAccumulatedChanges(viewModel);
            OnCumulativeChanges(CumulativeChangesEventType.Applied);
        }

        /// <summary>Drops the pending changes and reads the data objects' values again.</summary>
        protected void CancelCumulativeChanges(IViewModel viewModel)
        {
            ChangeAccumulation.CancelAccumulatedChanges(viewModel);
            Reload();
            OnCumulativeChanges(CumulativeChangesEventType.Cancelled);
        }

        [ViewGeneratorIgnore]
        public System.Windows.Input.ICommand CancelCumulativeChangesCommand =>
            cancelCumulativeChangesCommand ??= new RelayCommand(p => CancelCumulativeChanges(this), p => true, nameof(CancelCumulativeChangesCommand), this);

        /// <summary>Whether the value may be set; message tells why not.</summary>
        protected virtual bool IsPropertyValueValid(string propertyName, object newValue, out string message)
        {
            message = null;
            return true;
        }

        /// <summary>Throws with the message of IsPropertyValueValid when the value may not be set.</summary>
        protected void ValidatePropertyValue(string propertyName, object newValue)
        {
            if (!IsPropertyValueValid(propertyName, newValue, out var message))
            {
                throw new ArgumentException(message, propertyName);
            }
        }

        /// <summary>The settings of the dialog that shows this view model; none are read by default.</summary>
        public virtual void SetSettings(Dictionary<string, string> settings)
        {
        }

        #endregion

        #region Updates

        /// <summary>Hooks for view models whose commands stop while the data objects are swapped.</summary>
        public virtual void SuspendCommands()
        {
        }

        public virtual void ResumeCommands()
        {
        }

        public virtual void BeginUpdate()
        {
            updateCount++;
        }

        public virtual void EndUpdate(bool updateViews = true)
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                if (updateViews)
                {
                    Reload();
                }

                OnEndUpdateCompleted(EventArgs.Empty);
            }
        }

        protected void OnEndUpdateCompleted(EventArgs e) => EndUpdateCompleted?.Invoke(this, e);

        /// <summary>Reads every value again, as the end of an update does.</summary>
        public void Reload()
        {
            IsLoading = true;
            try
            {
                OnReset();
                OnReload();
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>True while the values are read again, so a change raised by the reading is told from an edit.</summary>
        protected bool IsLoading { get; private set; }

        [ViewGeneratorIgnore]
        public bool IsReloading => IsLoading;

        /// <summary>Drops what the view model cached of its objects, before the values are read again.</summary>
        protected virtual void OnReset()
        {
        }

        /// <summary>Reads every shown value again after an update.</summary>
        protected virtual void OnReload()
        {
            UpdatedPropertiesEnabled.Clear();
            UpdatedPropertiesVisible.Clear();
            if (propertyList == null)
            {
                return;
            }

            foreach (var property in propertyList)
            {
                SetValueDefined(property);
                property.RaisePropertyValueChanged();
            }
        }

        public virtual void Unload()
        {
            IsShown = false;
        }

        public Stopwatch StartRecordTime()
        {
            return Stopwatch.StartNew();
        }

        public void StopRecordTime(Stopwatch start, string propertyName)
        {
            start.Stop();
        }

        public void EmitPropertyChangedEvent(string propertyName)
        {
            GetPropertyByName(propertyName)?.UpdateValue();
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Behaviours

        public virtual IEnumerable<Type> GetAssociatedBehaviorTypes()
        {
            return Enumerable.Empty<Type>();
        }

        public void AddBehavior(IBehavior behavior)
        {
            if (behavior != null)
            {
                behaviors.Add(behavior);
            }
        }

        /// <summary>A property is enabled or visible only when every behaviour agrees.</summary>
        public virtual bool GetPropertyEnabled(string propertyName)
        {
            return behaviors.All(b => b.GetPropertyEnabled(propertyName));
        }

        public bool GetPropertyVisible(string propertyName)
        {
            return behaviors.All(b => b.GetPropertyVisible(propertyName));
        }

        public void SetInitialState()
        {
            foreach (var behavior in behaviors)
            {
                behavior.SetInitialState();
            }
        }

        protected virtual void UpdateDependentProperties(string propertyName)
        {
            foreach (var behavior in behaviors)
            {
                behavior.ViewModelPropertyChanged(propertyName);
                behavior.UpdateDependentProperties(propertyName);
            }
        }

        public virtual void ViewCommandInvoked(string commandName)
        {
            foreach (var behavior in behaviors)
            {
                behavior.ViewCommandInvoked(commandName);
            }
        }

        #endregion

        #region Names

        public string GetSystemName()
        {
            return GetSystemViewModelName();
        }

        protected virtual string GetSystemViewModelName()
        {
            return GetType().Name;
        }

        #endregion

        public virtual void Dispose()
        {
            Dispose(true);
            Unload();
            behaviors.Clear();
            DataObjectsInternal = null;
        }

        /// <summary>Releases what a view model holds beyond its data objects (subscriptions and the like).</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
