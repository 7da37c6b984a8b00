// Stand-in for DevExpress.Mvvm.UI.Interactivity.Behavior<T>: a behaviour attached to one element.
using System.Windows;

namespace DevExpress.Mvvm.UI.Interactivity
{
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public override void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public override void Detach()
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
