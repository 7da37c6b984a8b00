// Stand-in for DevExpress.Xpf.Bars.BarItem: a menu item, with its caption, glyph and command.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace DevExpress.Xpf.Bars
{
    public class BarItem : FrameworkContentElement
    {
        public object Content { get; set; }

        public ImageSource Glyph { get; set; }

        public BarItemDisplayMode BarItemDisplayMode { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }
    }
}
