using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace PDNA.Common
{
    /// <summary>
    /// The base of the analyzer's view models: a property set through SetProperty is announced
    /// by the name its expression names, or else by the setter's own name.
    /// </summary>
    public abstract class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, Expression<Func<T>> property)
        {
            SetProperty(ref field, value, ((MemberExpression)property.Body).Member.Name);
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Announces that every property may have changed.
        /// </summary>
        protected void CallAllPropertiesChanged()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
