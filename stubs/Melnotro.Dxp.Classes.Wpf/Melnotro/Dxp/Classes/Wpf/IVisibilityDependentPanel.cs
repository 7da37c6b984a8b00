// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.IVisibilityDependentPanel: a panel whose content follows its visibility.
namespace Melnotro.Dxp.Classes.Wpf
{
    public interface IVisibilityDependentPanel
    {
        IVisibilityHandler VisibilityHandler { get; }
    }
}
