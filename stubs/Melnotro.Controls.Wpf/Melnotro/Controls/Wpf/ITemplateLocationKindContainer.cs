// Stand-in for the host's Melnotro.Controls.Wpf.ITemplateLocationKindContainer: an item that tells how its template's location is managed.
namespace Melnotro.Controls.Wpf
{
    public interface ITemplateLocationKindContainer
    {
    }
}
