// Stand-in for the host's Melnotro.Infrastructure.Wpf.ViewModelBase: property change, the shared messenger, validation and source updates.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using GalaSoft.MvvmLight.Messaging;
using Melnotro.Infrastructure.Transactions;

namespace Melnotro.Infrastructure.Wpf
{
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private int updateFromSourceDepth;

        protected ViewModelBase(UIContainer container, ViewModelBase parent)
        {
            Messenger = container.Messenger;
            FullViewPath = parent == null ? GetType().Name : parent.FullViewPath + "." + GetType().Name;
            SubscribeMessenger();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string FullViewPath { get; }

        public virtual string ViewId => GetType().Name;

        public ValidationManager ValidationManager { get; } = new ValidationManager();

        protected IMessenger Messenger { get; }

        protected bool IsUpdatingFromSource => updateFromSourceDepth > 0;

        protected virtual void SubscribeMessenger()
        {
        }

        protected virtual void UnsubscribeMessenger()
        {
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> property)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(((MemberExpression)property.Body).Member.Name));
        }

        protected virtual NestedScope NewUpdateFromSourceScope()
        {
            updateFromSourceDepth++;
            return new NestedScope(() => updateFromSourceDepth--);
        }

        protected virtual void UpdateSource(string actionName, Action updateAction, Action<Exception> onErrorAction = null, bool skipUndoRecord = false)
        {
            try
            {
                updateAction();
            }
            catch (Exception e) when (onErrorAction != null)
            {
                onErrorAction(e);
            }
        }

        public virtual void Dispose()
        {
            UnsubscribeMessenger();
        }
    }
}
