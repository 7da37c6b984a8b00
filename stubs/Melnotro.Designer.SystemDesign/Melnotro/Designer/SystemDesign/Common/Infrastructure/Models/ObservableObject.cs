// Stand-in for the system-design editor's Melnotro.Designer.SystemDesign.Common.Infrastructure.Models.ObservableObject: a model that raises PropertyChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Melnotro.Designer.SystemDesign.Common.Infrastructure.Models
{
    /// <summary>
    /// Raises PropertyChanged by property name, taken from the caller, a member expression, or a
    /// value changed by SetAndNotify.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            OnPropertyChanged(((MemberExpression)property.Body).Member.Name);
        }

        /// <summary>Stores the value and raises PropertyChanged; false when it was already equal.</summary>
        protected bool SetAndNotify<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
