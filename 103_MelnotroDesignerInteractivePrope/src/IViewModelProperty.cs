/*
 * Contract for one property shown in a view. It exposes the property's name, caption, value, type,
 * reflection info and UI state flags. It raises change notifications through
 * INotifyPropertyChanged and the PropertyValueChanged event, and reports errors through
 * INotifyDataErrorInfo. Two delegate properties let callers plug in value getting and setting by
 * property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Takes a property name and returns its value as an object.
    /// </summary>
    public delegate object OnGetPropertyValue(string propertyName);

    /// <summary>
    /// Takes a property name and the value to store, and returns nothing.
    /// </summary>
    public delegate void OnSetPropertyValue(string propertyName, object value);

    public interface IViewModelProperty : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        OnGetPropertyValue OnGetPropertyValue { get; set; }
        OnSetPropertyValue OnSetPropertyValue { get; set; }

        string Name { get; }

        string Caption { get; }

        object Value { get; set; }

        IPresenterValueConverter Converter { get; }

        Type PropertyType { get; }

        PropertyInfo UnderlyingProperty { get; }

        ContentType ContentType { get; }

        IEnumerable<object> PossibleValues { get; set; }

        bool Visible { get; set; }

        bool? IsSearchable { get; set; }

        bool Enabled { get; set; }

        /// <summary>
        /// ReadOnly has only a getter, while Enabled and Visible can also be set.
        /// </summary>
        bool ReadOnly { get; }

        bool Excluded { get; set; }

        bool ValueDefined { get; set; }

        void UpdateValue();

        string DataObjectPropertyName { get; }

        bool IsEditorAvailable { get; }

        object EditorAttribute { get; }

        event EventHandler PropertyValueChanged;

        /// <summary>
        /// Suppress and Unsuppress are paired calls that govern change notification for
        /// PossibleValues.
        /// </summary>
        void SuppressPossibleValuesChangeNotification();

        void UnsuppressPossibleValuesChangeNotification();

        void RaisePropertyValueChanged();

        /// <summary>
        /// Errors are added as a sequence of strings and removed all at once by
        /// ClearValidationErrors.
        /// </summary>
        void AddValidationErrors(IEnumerable<string> errors);

        void ClearValidationErrors();
    }
}
