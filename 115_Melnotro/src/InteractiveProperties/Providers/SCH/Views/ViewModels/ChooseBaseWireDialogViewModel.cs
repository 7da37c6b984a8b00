using System.Collections.Generic;
using System.Linq;
using Melnotro.Controls.Wpf;

namespace InteractiveProperties.Providers.SCH.Views.ViewModels
{
    /// <summary>
    /// The view model of the dialog in which the user picks the partial wire whose parameters and colours
    /// every partial wire of a compound harness wire takes over. The first wire is chosen until the user picks another.
    /// </summary>
    public class ChooseBaseWireDialogViewModel : NotifyPropertyChangedBase
    {
        private HarnessPartialWireInfo selectedWire;

        public ChooseBaseWireDialogViewModel(string designator, IReadOnlyList<HarnessPartialWireInfo> wires)
        {
            Designator = designator;
            Wires = wires;
            selectedWire = wires.FirstOrDefault();
        }

        public string Designator { get; }

        public IReadOnlyList<HarnessPartialWireInfo> Wires { get; }

        public HarnessPartialWireInfo SelectedWire
        {
            get => selectedWire;
            set
            {
                selectedWire = value;
                OnPropertyChanged(nameof(SelectedWire));
            }
        }
    }
}
