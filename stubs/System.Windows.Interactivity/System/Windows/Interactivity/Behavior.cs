// Stand-in for System.Windows.Interactivity.Behavior<T>: a behaviour attached to one element.
using System.Windows;

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        /// <summary>
        /// A second host or an object outside T is not refused here, and a wrong type fails on the
        /// cast; the library throws InvalidOperationException for both.
        /// </summary>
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
