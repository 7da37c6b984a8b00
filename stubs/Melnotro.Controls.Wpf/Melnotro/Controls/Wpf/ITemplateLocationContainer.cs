// Stand-in for the host's Melnotro.Controls.Wpf.ITemplateLocationContainer: an item that names where its template comes from.
namespace Melnotro.Controls.Wpf
{
    public interface ITemplateLocationContainer
    {
        string LocationName { get; }
    }
}
