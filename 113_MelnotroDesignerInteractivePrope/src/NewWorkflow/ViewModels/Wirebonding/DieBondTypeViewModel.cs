/*
 * Pairs a wirebond connect style with its display name and the property view model that owns it.
 * Instances are the fixed choices a die bond type list offers, and selection matches them by their
 * style.
 */
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;
using Melnotro.Controls.Wpf;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.Wirebonding
{
    internal class DieBondTypeViewModel : NotifyPropertyChangedBase
    {
        public DieBondTypeViewModel(IPropertyViewModelBase owner, TWirebondConnectStyle type, string name)
        {
            Owner = owner;
            Type = type;
            Name = name;
        }

        public IPropertyViewModelBase Owner { get; }
        public TWirebondConnectStyle Type { get; }
        public string Name { get; }
    }
}
