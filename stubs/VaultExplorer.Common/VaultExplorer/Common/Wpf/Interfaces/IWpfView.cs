// Stand-in for VaultExplorer.Common.Wpf.Interfaces.IWpfView: a WPF view that hands out its content.
namespace VaultExplorer.Common.Wpf.Interfaces
{
    public interface IWpfView
    {
        object ViewContent { get; }
    }
}
