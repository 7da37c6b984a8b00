// Stand-in for VaultExplorer.Common.Wpf.ViewModelBase: the base of the vault explorer's view models.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VaultExplorer.Common.Wpf
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
