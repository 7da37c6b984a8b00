// Stand-in for the host's Melnotro.Infrastructure.Wpf.UIContainer: what the view models of one document share (its messenger).
using GalaSoft.MvvmLight.Messaging;

namespace Melnotro.Infrastructure.Wpf
{
    public class UIContainer
    {
        public IMessenger Messenger { get; } = new Messenger();
    }
}
