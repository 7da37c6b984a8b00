// Stand-in for DevExpress.Mvvm.ViewModelBase: a view model that raises PropertyChanged and holds its views' services.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DevExpress.Mvvm
{
    public abstract class ViewModelBase : INotifyPropertyChanged, ISupportServices
    {
        public ServiceContainer ServiceContainer { get; } = new ServiceContainer();

        protected T GetService<T>() where T : class => ServiceContainer.GetService<T>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
