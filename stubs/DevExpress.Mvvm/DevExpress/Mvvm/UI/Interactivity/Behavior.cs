// Stand-in for DevExpress.Mvvm.UI.Interactivity.Behavior<T>: a behaviour attached to one element.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
