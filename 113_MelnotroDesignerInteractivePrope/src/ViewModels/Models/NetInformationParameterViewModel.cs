/*
 * Holds one row of net information whose name, net and values are fixed at construction, plus
 * mutable favourite flags. If a navigation command is supplied it is wrapped in a string-typed
 * relay and CanNavigateToNetInformation starts true; otherwise NavigationCommand stays null and
 * the flag starts false. Each assignment to IsFavorite raises IsFavoriteChanged.
 */
using System;
using System.Windows.Input;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.ViewModels.Models
{
    public class NetInformationParameterViewModel : NotifyPropertyChangedBase
    {
        public event EventHandler IsFavoriteChanged;

        private bool canSetToFavorite = true;
        public NetInformationParameterViewModel(string name, string netName, string selectedValue, object selectedRawValue, string totalValueValue, ICommand navigationCommand = null)
        {
            Name = name;
            NetName = netName;
            SelectedValue = selectedValue;
            SelectedRawValue = selectedRawValue;
            TotalValueValue = totalValueValue;
            if (navigationCommand != null)
            {
                // The relay forwards both calls to the supplied command; comparing CanExecute with
                // true turns a null result into false.
                NavigationCommand = new RelayCommand<string>((param) => navigationCommand?.Execute(param), (param) => navigationCommand?.CanExecute(param) == true);
                CanNavigateToNetInformation = true;
            }
            else
            {
                CanNavigateToNetInformation = false;
            }
        }

        public string Name { get; }
        public string NetName { get; }
        public string SelectedValue { get; }
        public object SelectedRawValue { get; }
        public string TotalValueValue { get; }

        public bool CanSetToFavorite
        {
            get => canSetToFavorite;
            set => Set(ref canSetToFavorite, value);
        }

        private bool isFavorite;
        public virtual bool IsFavorite
        {
            get => isFavorite;
            set
            {
                Set(ref isFavorite, value);
                // Raised on every assignment, whether or not the value changed, because the result
                // of Set is not checked.
                IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The constructor only sets the initial value; callers can change it later independently
        /// of NavigationCommand.
        /// </summary>
        public bool CanNavigateToNetInformation { get; set; }            
        public ICommand NavigationCommand { get; }
    }
}
