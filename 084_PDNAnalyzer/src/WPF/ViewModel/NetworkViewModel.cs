using System.Collections.ObjectModel;
using System.Linq;
using PDNA.DataModel;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A network as its view shows it: its nets, its devices and the regulators on its input or output, and the
    /// element the user is at.
    /// </summary>
    public class NetworkViewModel : ViewModelBase<NetworkModel>
    {
        private ViewModelBase currentElement;

        public NetworkViewModel(NetworkModel network, SimulatorManager simulator)
        {
            Model = network;
            Refresh(simulator);
        }

        public string Name => Model.Name;

        public ObservableCollection<NetViewModel> Nets { get; } = new ObservableCollection<NetViewModel>();

        public ObservableCollection<ElementViewModel> Elements { get; } = new ObservableCollection<ElementViewModel>();

        public ViewModelBase CurrentElement
        {
            get { return currentElement; }
            set { SetProperty(ref currentElement, value); }
        }

        /// <summary>
        /// Builds the nets and elements again from the network.
        /// </summary>
        public void Refresh(SimulatorManager simulator)
        {
            Nets.Clear();
            foreach (NetObject net in Model.PowerNets)
            {
                Nets.Add(new NetViewModel(net, false));
            }
            foreach (NetObject net in Model.GroundNets)
            {
                Nets.Add(new NetViewModel(net, true));
            }
            Elements.Clear();
            foreach (CompPinModel model in Model.PinModels.Concat(simulator.VoltageRegulators.Where(x => x.InNetwork == Model || x.OutNetwork == Model)))
            {
                Elements.Add(ElementViewModel.Create(model));
            }
            CurrentElement = null;
        }
    }
}
