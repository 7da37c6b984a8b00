// Stand-in for the host's Melnotro.ConstraintsManager.Infrastructure.ViewModels.BaseItemsViewModel: a view model over a list with a current item.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Infrastructure.Messaging.Interfaces;
using Melnotro.Controls.Wpf;

namespace Melnotro.ConstraintsManager.Infrastructure.ViewModels
{
    public abstract class BaseItemsViewModel<T> : INotifyPropertyChanged, IItemsViewModel<T>
    {
        private T currentItem;

        protected BaseItemsViewModel(IMessenger messenger)
        {
            Messenger = messenger;
        }

        protected IMessenger Messenger { get; }

        public ObservableCollectionEx<T> Items { get; } = new ObservableCollectionEx<T>();

        public T CurrentItem
        {
            get => currentItem;
            set => Set(ref currentItem, value);
        }

        /// <summary>True while a value entered in the view is invalid.</summary>
        public bool HasErrors { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool Set<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void SetAndRun<TValue>(ref TValue field, TValue value, Action action, [CallerMemberName] string propertyName = null)
        {
            if (Set(ref field, value, propertyName))
                action();
        }
    }
}
