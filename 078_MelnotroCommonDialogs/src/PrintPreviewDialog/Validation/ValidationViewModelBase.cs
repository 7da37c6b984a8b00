using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Melnotro.Controls.Wpf;

namespace Melnotro.Common.Dialogs.PrintPreviewDialog.Validation
{
    /// <summary>
    /// Base of the settings view models that report whether their values are valid, and announce
    /// a property before it changes.
    /// </summary>
    public abstract class ValidationViewModelBase : NotifyPropertyChangedBase, INotifyPropertyChanging, IDataErrorInfo
    {
        /// <summary>
        /// The first failed validation attribute's message for the property, or an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var property = GetType().GetProperty(columnName);
                var value = property?.GetValue(this);
                var failed = property?.GetCustomAttributes(typeof(ValidationAttribute), true).Cast<ValidationAttribute>().FirstOrDefault(a => !a.IsValid(value));
                return failed?.FormatErrorMessage(columnName) ?? string.Empty;
            }
        }

        public string Error => string.Empty;

        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }
}
