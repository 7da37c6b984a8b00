/*
 * Tooltip view model for a net, adding nothing to the shared tooltip fields.
 */
namespace PDNAnalyzer.WPF.ViewModel
{
    public class NetTooltipViewModel : TooltipViewModel
    {
    }
}
