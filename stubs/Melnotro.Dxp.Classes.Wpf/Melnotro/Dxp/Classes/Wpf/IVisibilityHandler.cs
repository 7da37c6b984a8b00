// Stand-in for the host's Melnotro.Dxp.Classes.Wpf.IVisibilityHandler: what a panel hands the host to follow its visibility (no member is called here).
namespace Melnotro.Dxp.Classes.Wpf
{
    public interface IVisibilityHandler
    {
    }
}
