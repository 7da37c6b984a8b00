/*
 * Describes one property of a view model for the property panel: its name and reflected
 * PropertyInfo, display flags, possible values, converter and validation errors. The value itself
 * is never stored here. Reads and writes go through the OnGetPropertyValue and OnSetPropertyValue
 * delegates, which must be assigned before Value is used. Each flag setter raises PropertyChanged
 * only on a real change, errors are reported through INotifyDataErrorInfo, and equality and
 * hashing use Name alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Melnotro.Designer.InteractiveProperties.Contracts;
using Melnotro.Designer.InteractiveProperties.DataModel;

namespace Melnotro.Designer.InteractiveProperties.Views
{
    public class ViewModelProperty : IViewModelProperty, INotifyDataErrorInfo
    {
        /// <summary>
        /// The attribute is reflected on first use of IsEditorAvailable or EditorAttribute and then
        /// cached.
        /// </summary>
        private readonly Lazy<EditorAvailableAttribute> editorAvailableAttribute;

        /// <summary>
        /// One list serves every property name; see GetErrors.
        /// </summary>
        private readonly List<string> validationErrors;

        /// <summary>
        /// Set from DataObjectPropertyNameAttribute; null means the data object uses the same name
        /// as this property.
        /// </summary>
        private string overridenDataObjectPropertyName;

        public bool HasErrors => validationErrors.Any();

        public ViewModelProperty(PropertyInfo propertyInfo)
        {
            Name = propertyInfo.Name;

            UnderlyingProperty = propertyInfo;

            // This runs before anyone can subscribe, so no notification goes out; Visible and
            // Enabled start false.
            ValueDefined = true;

            validationErrors = new List<string>();

            editorAvailableAttribute = new Lazy<EditorAvailableAttribute>(() =>
                propertyInfo.GetCustomAttribute(typeof(EditorAvailableAttribute)) as EditorAvailableAttribute);

            var dataObjectPropertyName =
                propertyInfo.GetCustomAttribute(typeof(DataObjectPropertyNameAttribute)) as
                    DataObjectPropertyNameAttribute;
            if (dataObjectPropertyName != null)
            {
                overridenDataObjectPropertyName = dataObjectPropertyName.DataObjectPropertyName;
            }
        }

        public string Name { get; }
        public string Caption { get; set; }

        /// <summary>
        /// Example: a property named Width carrying DataObjectPropertyName("W") maps to "W";
        /// without the attribute it maps to "Width".
        /// </summary>
        public string DataObjectPropertyName
        {
            get
            {
                if (overridenDataObjectPropertyName == null)
                {
                    return Name;
                }

                return overridenDataObjectPropertyName;
            }
        }

        public Type PropertyType => UnderlyingProperty.PropertyType;

        public PropertyInfo UnderlyingProperty { get; internal set; }

        public const string VisiblePropertyName = nameof(Visible);
        private bool visible;

        /// <summary>
        /// Excluded wins over Visible but does not overwrite it: with Visible true, setting
        /// Excluded to true reads false, and clearing Excluded shows true again.
        /// </summary>
        public bool Visible
        {
            get
            {
                if (excluded)
                {
                    return false;
                }

                return visible;
            }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    NotifyPropertyChanged(VisiblePropertyName);
                }
            }
        }

        public const string ExcludedPropertyName = nameof(Excluded);
        private bool excluded;

        public bool Excluded
        {
            get => excluded;
            set
            {
                if (excluded != value)
                {
                    excluded = value;
                    NotifyPropertyChanged(ExcludedPropertyName);
                    // Visible is raised too because its getter depends on Excluded.
                    NotifyPropertyChanged(VisiblePropertyName);
                }
            }
        }

        public const string EnabledPropertyName = nameof(Enabled);
        private bool enabled;

        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value)
                {
                    return;
                }

                enabled = value;

                // Disabling drops pending errors, raising ErrorsChanged before the Enabled
                // notification.
                if (!enabled)
                {
                    ClearValidationErrors();
                }

                NotifyPropertyChanged(EnabledPropertyName);
            }
        }

        public const string ValueDefinedPropertyName = nameof(ValueDefined);
        private bool valueDefined;

        public bool ValueDefined
        {
            get => valueDefined;
            set
            {
                if (valueDefined != value)
                {
                    valueDefined = value;
                    NotifyPropertyChanged(ValueDefinedPropertyName);
                }
            }
        }

        public object Value
        {
            get => OnGetPropertyValue(Name);
            set
            {
                // An undefined value is always written: if ValueDefined is false, assigning a
                // value equal to what the getter returns still calls OnSetPropertyValue. The check
                // reads the current value through the getter once per assignment, and the setter
                // raises no Value notification itself.
                if (Equals(Value, value) && ValueDefined == true)
                    return;

                OnSetPropertyValue(Name, value);
            }
        }

        public bool ReadOnly => !UnderlyingProperty.CanWrite;

        public OnGetPropertyValue OnGetPropertyValue
        {
            get;
            set;
        }

        public OnSetPropertyValue OnSetPropertyValue
        {
            get;
            set;
        }

        public IPresenterValueConverter Converter { get; set; }

        public ContentType ContentType { get; set; }

        private IEnumerable<object> possibleValues;
        private Counter possibleValuesChangeNotificationCounter = new Counter();
        private bool? isSearchable;

        public IEnumerable<object> PossibleValues
        {
            get => possibleValues;
            set
            {
                // Compared by reference, so a new list with the same items still counts as a
                // change.
                if (possibleValues == value)
                {
                    return;
                }

                possibleValues = value;

                // Skipped while the counter moved by Suppress and Unsuppress reports counting;
                // leaving suppression raises no catch-up notification here.
                if (!possibleValuesChangeNotificationCounter.IsCounting)
                {
                    NotifyPropertyChanged(nameof(PossibleValues));
                }
            }
        }
        
        public bool? IsSearchable
        {
            get => isSearchable;
            set
            {
                // Raises a notification on every assignment, even of the same value.
                isSearchable = value;
                NotifyPropertyChanged(nameof(IsSearchable));
            }
        }

        public bool IsEditorAvailable => editorAvailableAttribute.Value != null;

        public object EditorAttribute => editorAvailableAttribute.Value?.AttributeValue;

        #region Equality members

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise Equals compares Names.
        /// </summary>
        public static bool operator ==(ViewModelProperty l, ViewModelProperty r)
        {
            bool oneParameterNull = ReferenceEquals(l, null) != ReferenceEquals(r, null);
            bool bothParameterNull = ReferenceEquals(l, null) && ReferenceEquals(r, null);

            if (oneParameterNull)
            {
                return false;               
            }

            if (bothParameterNull)
            {
                return true;
            }

            return l.Equals(r);
        }

        public static bool operator !=(ViewModelProperty l, ViewModelProperty r)
        {
            return !(l == r);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ViewModelProperty property))
            {
                return false;
            }

            // The comparison is ordinal and case-sensitive, so "Width" and "width" differ here,
            // although ViewModelPropertyCollection treats them as one key.
            return this.Name == property.Name;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only by RaisePropertyValueChanged, with null event args.
        /// </summary>
        public event EventHandler PropertyValueChanged;

        #endregion

        private void NotifyPropertyChanged(string propName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
        }

        public void SuppressPossibleValuesChangeNotification()
        {
            this.possibleValuesChangeNotificationCounter.Inc();
        }

        public void UnsuppressPossibleValuesChangeNotification()
        {
            this.possibleValuesChangeNotificationCounter.Dec();
        }
        public void RaisePropertyValueChanged()
        {
            PropertyValueChanged?.Invoke(this, null);
        }

        public override string ToString()
        {
            return Name;
        }

        public void UpdateValue()
        {
            // Reads through UnderlyingProperty.Name, which matches Name unless UnderlyingProperty
            // has been replaced. It assigns through the Value setter, so an undefined value is
            // written back, and Value is then announced whether or not anything changed.
            Value = OnGetPropertyValue(UnderlyingProperty.Name);
            NotifyPropertyChanged(nameof(Value));
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // The name is ignored: the same live list is returned for any name, including null or
            // empty.
            return this.validationErrors;
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public void AddValidationErrors(IEnumerable<string> errors)
        {
            // Appends without removing duplicates, and ErrorsChanged is always raised for Value.
            this.validationErrors.AddRange(errors);
            OnErrorsChanged(nameof(Value));
        }

        public void ClearValidationErrors()
        {
            // Raises ErrorsChanged even when the list was already empty.
            this.validationErrors.Clear();
            OnErrorsChanged(nameof(Value));
        }

        private void OnErrorsChanged(string propertyName)
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
