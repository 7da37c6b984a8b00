// Stand-in for DevExpress.Xpf.Bars.BarItemLink: an item a menu shows, by the name of its item.
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public class BarItemLink
    {
        public string BarItemName { get; set; }

        public ImageSource Glyph { get; set; }
    }
}
