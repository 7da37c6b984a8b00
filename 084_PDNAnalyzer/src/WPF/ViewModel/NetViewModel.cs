using PDNA.DataModel;

namespace PDNAnalyzer.WPF.ViewModel
{
    /// <summary>
    /// A power or ground net of a network as the network view shows it.
    /// </summary>
    public class NetViewModel : ViewModelBase<NetObject>, ISelectable
    {
        private bool selected;

        public NetViewModel(NetObject net, bool isGround)
        {
            Model = net;
            IsGround = isGround;
        }

        public bool IsGround { get; }

        public string Name => Model.Name;

        public bool Selected
        {
            get { return selected; }
            set { SetProperty(ref selected, value); }
        }
    }
}
