/*
 * Pairs a display name with a mask expansion mode and its owning property view model, so a list of
 * choices can show Name while the chosen item carries Mode.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;
using Melnotro.Designer.InteractiveProperties.Views.NewWorkflow.ViewModel;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.MaskExpansion
{
    internal class MaskModeViewModel : NotifyPropertyChangedBase
    {
        public string Name { get; }
        public TMaskExpansionMode Mode { get; }
        public IPropertyViewModelBase Owner { get; }

        public MaskModeViewModel(string name, TMaskExpansionMode mode, IPropertyViewModelBase owner)
        {
            Name = name;
            Mode = mode;
            Owner = owner;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
