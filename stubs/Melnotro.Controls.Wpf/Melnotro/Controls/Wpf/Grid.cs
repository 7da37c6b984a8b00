// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.Grid: the library's DevExpress grid control.
namespace Melnotro.Controls.Wpf
{
    public class Grid : DevExpress.Xpf.Grid.GridControl
    {
        public bool IsThemed { get; set; }
    }
}
