// Stand-in for the host's Melnotro.Controls.Wpf.GDIFontProviderFactory: holds the font provider a plug-in registers for the font editors.
namespace Melnotro.Controls.Wpf
{
    public static class GDIFontProviderFactory
    {
        public static IGDIFontProvider Provider { get; private set; }

        public static void RegisterProvider(IGDIFontProvider provider) => Provider = provider;
    }
}
