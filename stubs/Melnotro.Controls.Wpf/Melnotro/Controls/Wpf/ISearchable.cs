// Stand-in for the host's Melnotro.Controls.Wpf.ISearchable: a control that highlights the text searched for.
namespace Melnotro.Controls.Wpf
{
    public interface ISearchable
    {
        bool Search(string searchText);
    }
}
