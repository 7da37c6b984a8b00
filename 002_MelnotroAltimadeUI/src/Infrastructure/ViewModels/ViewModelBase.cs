using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Melnotro.Altimade.UI.Infrastructure.ViewModels;

/// <summary>
/// Base of the Altimade view models: property change notification and a first load of data.
/// </summary>
public abstract class ViewModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    public virtual void Initialize(object options = null)
    {
    }

    protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
