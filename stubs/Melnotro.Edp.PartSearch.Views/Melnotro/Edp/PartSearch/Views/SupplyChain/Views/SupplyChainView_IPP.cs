// Stand-in for the part search views' SupplyChainView_IPP: an empty control.
namespace Melnotro.Edp.PartSearch.Views.SupplyChain.Views
{
    public class SupplyChainView_IPP : System.Windows.Controls.UserControl, Melnotro.Edp.PartSearch.Interfaces.SupplyChain.ISupplyChainWpfView
    {
    }
}
