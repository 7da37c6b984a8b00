// Stand-in for the host's Melnotro.Pcb.Common.Helpers.NotifyPropertyChangedBase: change notification for PCB row models.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Melnotro.Pcb.Common.Helpers
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
