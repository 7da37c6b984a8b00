using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Melnotro.Controls.Wpf;

namespace Melnotro.ProjectDialogs.UI.ViewModels
{
    /// <summary>
    /// A view model whose properties are checked on request: RaiseValidateProperty asks
    /// ValidateProperty for the property's error, keeps it for the view (IDataErrorInfo) and for
    /// HasErrors.
    /// </summary>
    public class ValidatableViewModelBase : NotifyPropertyChangedBase, IDataErrorInfo
    {
        private readonly Dictionary<string, string> errors = new Dictionary<string, string>();

        public new bool HasErrors => errors.Count > 0;

        public string Error => string.Join("\n", errors.Values);

        public string this[string columnName] => errors.TryGetValue(columnName, out var error) ? error : null;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
        }

        protected void RaiseValidateProperty(string propertyName, object value = null)
        {
            var error = ValidateProperty(propertyName);
            if (string.IsNullOrEmpty(error))
                errors.Remove(propertyName);
            else
                errors[propertyName] = error;
            OnPropertyChanged(nameof(HasErrors));
        }

        protected virtual string ValidateProperty(string propertyName)
        {
            return null;
        }
    }
}
