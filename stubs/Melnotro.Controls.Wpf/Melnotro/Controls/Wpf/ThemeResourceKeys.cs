// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.ThemeResourceKeys: the keys of the theme's styles and brushes.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class ThemeResourceKeys
    {
        public static readonly ComponentResourceKey H3TextBlockStyleKey = new ComponentResourceKey(typeof(ThemeResourceKeys), nameof(H3TextBlockStyleKey));

        public static readonly ComponentResourceKey H4TextBlockStyleKey = new ComponentResourceKey(typeof(ThemeResourceKeys), nameof(H4TextBlockStyleKey));

        public static readonly ComponentResourceKey LabelTextStyle = new ComponentResourceKey(typeof(ThemeResourceKeys), nameof(LabelTextStyle));

        public static readonly ComponentResourceKey DockPanelBackground = new ComponentResourceKey(typeof(ThemeResourceKeys), nameof(DockPanelBackground));
    }
}
