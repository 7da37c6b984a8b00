// Stand-in for the host's Melnotro.Controls.Wpf.NotifyPropertyChangedBase: change notification and validation rules.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Melnotro.Controls.Wpf
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, string> errors = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;

        public ValidationRules Rules { get; } = new ValidationRules();

        public bool HasErrors => errors.Count > 0;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(propertyName);

        /// <summary>Raised before a property changes.</summary>
        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        protected virtual bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null) => Set(ref field, value, propertyName);

        /// <summary>Sets the field and, when it changed, announces each of the named properties.</summary>
        protected bool SetAndNotifyChangedProperties<T>(ref T field, T value, params string[] propertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            foreach (var name in propertyNames)
            {
                OnPropertyChanged(name);
            }

            return true;
        }

        /// <summary>Sets the field and, when it changed, starts the task without waiting for it.</summary>
        protected bool SetAndRunTask<T>(ref T field, T value, Func<System.Threading.Tasks.Task> task, [CallerMemberName] string propertyName = null)
        {
            if (!Set(ref field, value, propertyName))
            {
                return false;
            }

            task?.Invoke();
            return true;
        }

        protected bool SetAndRun<T>(ref T field, T value, Action action, [CallerMemberName] string propertyName = null)
        {
            if (!Set(ref field, value, propertyName))
            {
                return false;
            }

            action?.Invoke();
            return true;
        }

        /// <summary>Sets the field and, when it changed, hands the new value to the action.</summary>
        protected bool SetAndRun<T>(ref T field, T value, Action<T> action, [CallerMemberName] string propertyName = null)
        {
            if (!Set(ref field, value, propertyName))
            {
                return false;
            }

            action?.Invoke(value);
            return true;
        }

        /// <summary>Runs the rules of a property on its current value and keeps the first failing rule's message.</summary>
        protected void ApplyRules(string propertyName)
        {
            var value = GetType().GetProperty(propertyName)?.GetValue(this)?.ToString();
            errors.Remove(propertyName);
            foreach (var rule in Rules.For(propertyName))
            {
                if (!rule.Item2(this, value))
                {
                    errors[propertyName] = rule.Item1;
                    break;
                }
            }

            OnPropertyChanged(nameof(HasErrors));
        }

        public string GetError(string propertyName) => errors.TryGetValue(propertyName, out var error) ? error : null;
    }
}
