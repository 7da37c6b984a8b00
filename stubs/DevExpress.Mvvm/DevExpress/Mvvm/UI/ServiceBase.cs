// Stand-in for DevExpress.Mvvm.UI.ServiceBase: a view service that registers itself with its element's view model.
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            Register();
            AssociatedObject.DataContextChanged += (sender, e) => Register();
        }

        private void Register() => (AssociatedObject.DataContext as ISupportServices)?.ServiceContainer.RegisterService(this);
    }
}
