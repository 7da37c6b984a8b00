using System.ComponentModel;

namespace Melnotro.Designer.InteractiveProperties.Contracts
{
    /// <summary>
    /// Base of the view models a view provider hands out for the panel's toolbar.
    /// </summary>
    public class BaseToolBarViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PostSelectionFilterViewModel PostSelectionFilter { get; protected set; }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
