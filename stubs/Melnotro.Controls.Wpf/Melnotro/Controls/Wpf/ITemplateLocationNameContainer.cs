// Stand-in for the host's Melnotro.Controls.Wpf.ITemplateLocationNameContainer: an item that names its template's location.
namespace Melnotro.Controls.Wpf
{
    public interface ITemplateLocationNameContainer
    {
    }
}
