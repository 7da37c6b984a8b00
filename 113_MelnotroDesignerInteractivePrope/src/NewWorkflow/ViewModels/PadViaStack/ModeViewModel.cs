/*
 * Wraps one TPadMode value with a display name and a back-reference to the owning
 * PadViaStackViewModel, and ToString returns just that name, so a control that falls back on
 * ToString shows it.
 */
using Melnotro.Controls.Wpf;
using RT_PCB;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.Views.NewWorkflow.ViewModels.PadViaStack
{
    internal class ModeViewModel : NotifyPropertyChangedBase
    {
        public TPadMode Model { get; }
        public string Name { get; }
        public PadViaStackViewModel Owner { get; }

        public ModeViewModel(TPadMode model, string name, PadViaStackViewModel owner)
        {
            Model = model;
            Name = name;
            Owner = owner;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
