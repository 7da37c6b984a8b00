// Stand-in for the host WPF control library's Melnotro.Controls.Wpf.GlobalResourceUtil: the library's shared styles,
// which the stand-in has none of.
using System.Windows;

namespace Melnotro.Controls.Wpf
{
    public static class GlobalResourceUtil
    {
        public static ResourceDictionary CommonResourceDictionary { get; } = new ResourceDictionary();
    }
}
