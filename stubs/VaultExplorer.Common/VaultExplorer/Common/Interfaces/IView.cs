// Stand-in for VaultExplorer.Common.Interfaces.IView: a view that hands out its content.
namespace VaultExplorer.Common.Interfaces
{
    public interface IView
    {
        object ViewContent { get; }
    }
}
