// Stand-in for the host's Melnotro.Controls.Wpf.ListView: the library's styled list view.
namespace Melnotro.Controls.Wpf
{
    public class ListView : System.Windows.Controls.ListView
    {
        public bool IsThemed { get; set; }
    }
}
