// Stand-in for the part search views' SupplyChainView: an empty control.
namespace Melnotro.Edp.PartSearch.Views.SupplyChain.Views
{
    public class SupplyChainView : System.Windows.Controls.UserControl, Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfView
    {
    }
}
