/*
 * Holds one row of net information: a parameter name with selected and total values, automation
 * ids derived from the name id, a favorite flag and an optional navigation command. The name, net
 * name and owner are fixed at construction. Only the two values and the favorite flag change
 * later.
 */
using System;
using Melnotro.Controls.Wpf;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.NetInformation.Sections
{
    internal class NetInformationParameterViewModel : NotifyPropertyChangedBase
    {
        private bool isFavorite;

        public NetInformationParameterViewModel(
           string name,
           string nameAutomationId,
           string netName,
           string selectedValue,
           string totalValue,
           INetInformationParameterOwner owner)
        {
            Name = name;
            NameAutomationId = nameAutomationId;
            NetName = netName;

            SelectedValue = selectedValue;
            TotalValue = totalValue;

            Owner = owner;

            // Each child id is the name id with a prefix, so a name id of Length gives
            // SelectedLength, TotalLength and FavoriteLength.
            SelectedAutomationId = "Selected" + NameAutomationId;
            TotalAutomationId = "Total" + NameAutomationId;
            FavoriteAutomationId = "Favorite" + NameAutomationId;
        }

        public NetInformationParameterViewModel(
           string name,
           string nameAutomationId,
           string netName,
           string selectedValue,
           string totalValue,
           INetInformationParameterOwner owner,
           System.Windows.Input.ICommand navigationCommand)
            : this(name, nameAutomationId, netName, selectedValue, totalValue, owner)
        {
            NavigationCommand = navigationCommand;
        }

        /// <summary>
        /// Replaces both values, then notifies each one so bound cells refresh.
        /// </summary>
        public void UpdateValues(string selectedValue, string totalValue)
        {
            SelectedValue = selectedValue;
            TotalValue = totalValue;
            OnPropertyChanged(nameof(SelectedValue));
            OnPropertyChanged(nameof(TotalValue));
        }

        public string Name { get; }

        public string NameAutomationId { get; }

        public string NetName { get; }

        public string SelectedValue { get; private set; }

        public string SelectedAutomationId { get; }

        public string TotalValue { get; private set; }

        public string TotalAutomationId { get; }

        public INetInformationParameterOwner Owner { get; }

        public virtual bool IsFavorite
        {
            get { return isFavorite; }
            set
            {
                Set(ref isFavorite, value);
                // The event is raised on every assignment, including one that leaves the value
                // unchanged.
                IsFavoriteChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsFavoriteChanged;

        public string FavoriteAutomationId { get; }

        /// <summary>
        /// False for rows made with the shorter constructor or given a null command.
        /// </summary>
        public bool CanNavigateToNetInformation => NavigationCommand != null;

        public System.Windows.Input.ICommand NavigationCommand { get; }
    }
}
